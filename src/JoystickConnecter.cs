/*
 * Forwards joystick and button events to the Player_Controller in PC, dropping each event while PC
 * is unset.
 */
using UnityEngine;

public class JoystickConnecter : MonoBehaviour {
  public Player_Controller PC;

  void Start () {
  }

  void Update () {
	}

  public void Move(Vector2 vec) {
    if (PC != null) {
      PC.Control(vec);
    }
  }

  public void MoveEnd() {
    if (PC != null) {
      PC.Controld();
    }
  }

  public void Fire() {
    if (PC != null) {
      PC.Shoot();
    }
  }

  public void Grenade() {
    if (PC != null) {
      PC.throwGrenade();
    }
  }

  public void dFire() {
    if (PC != null) {
      PC.dShoot();
    }
  }
}
