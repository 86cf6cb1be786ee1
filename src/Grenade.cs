/*
 * After 3.3 seconds, or on first touching anything not tagged Items, spawns an Explosion carrying
 * Owner with power 10, then destroys itself.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
  public int Owner = 1;

	void Start () {
    Invoke("boom", 3.3f);
	}

  void Update() {

  }

  void boom() {
    GameObject Ex = Instantiate(Resources.Load("Explosion") as GameObject, transform.position, Quaternion.identity) as GameObject;
    Ex.GetComponent<Explosion>().setExplosion(Owner, 10);
    Destroy(gameObject);
  }

  public void OnCollisionEnter(Collision coll) {
    if (!coll.transform.tag.Equals("Items")) {
      boom();
    }
  }
}
