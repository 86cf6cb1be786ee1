/*
 * Two-tap quit: a call to ExitGame shows r for 2.2 seconds, and a second call quits.
 */
using UnityEngine;

public class Exitgame : MonoBehaviour {
	float confirmTime;
	bool really;
	public GameObject r;

	void Start () {
		really = false;
		r.SetActive(false);
	}
	
	void Update () {
		if (confirmTime > 0) {
			confirmTime -= Time.deltaTime;
			if (!r.GetActive()) {
				r.SetActive(true);
			}
			really = true;

    }
    else if(really){
      if (r.GetActive()) {
        r.SetActive(false);
			}
			really = false;
		}

	}

  public void ExitGame() {
    confirmTime = 2.2f;
    // really is set only in Update, so a second call in the same frame does not quit.
    if (really) {
      Application.Quit();
    }
  }
}
