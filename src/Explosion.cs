/*
 * Disables its SphereCollider one second after Start; setExplosion stores the owner and power.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
  public int Owner = 16;
  public int Power = 10;

  void Start () {
    Invoke("expdiss",1f);
	}

  void Update() {

  }

  void expdiss() {
    transform.GetComponent<SphereCollider>().enabled = false;
  }

  //AI,Player 폭발시
  public void setExplosion(int owner, int power) {
    Owner = owner;
    Power = power;
  }
}
