/*
 * Spawns the local networked player and enters the game view. Both handlers build the same
 * five-value instantiation data; OnClicked then sets level 1, while OnClicked5 grants 1500
 * experience.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Playbutton : MonoBehaviour {
  void Start() {
  }

  void Update() {
  }

  public InputField input;
  public void OnClicked() {

    StringBuilder m = new StringBuilder();
    // The integer Range excludes 9999, so the default name runs from P1000 to P9998; any non-empty
    // input replaces it.
    m.Append("P");m.Append(Random.Range(1000, 9999));
    string name = m.ToString();

    if(input != null && input.text.Length > 0) {
      name = input.text;
    }
     PhotonNetwork.player.name = name;
     object[] parameter = new object[5];
     // Bullet compares element 0 with a shot's owner and takes the killer name from element 1.
     // Base and Item fall back to 36 and 20 when nothing is saved.
     parameter[0] = PhotonNetwork.player.ID;
     parameter[1] = name;
     parameter[2] = PlayerPrefs.GetInt("Base", 36);
     parameter[3] = PlayerPrefs.GetInt("Item", 20);
     parameter[4] = 1;
     PhotonNetwork.Instantiate("Player_01",
     new Vector3(Random.Range(-250f, 200f), 10f, Random.Range(-13f, 190f)),
     Quaternion.identity, 0, parameter);
    GameObject.Find("GameManager").GetComponent<GameManager>().setLevel(1);
    ViewManager.VM.inGame();
  }

  public void OnClicked5() {

    StringBuilder m = new StringBuilder();
    m.Append("P"); m.Append(Random.Range(1000, 9999));
    string name = m.ToString();

    if (input != null && input.text.Length > 0) {
      name = input.text;
    }
    
    PhotonNetwork.player.name = name;
    object[] parameter = new object[5];
    parameter[0] = PhotonNetwork.player.ID;
    parameter[1] = name;
    parameter[2] = PlayerPrefs.GetInt("Base", 36);
    parameter[3] = PlayerPrefs.GetInt("Item", 20);
    parameter[4] = 1;
    PhotonNetwork.Instantiate("Player_01",
    new Vector3(Random.Range(-250f, 200f), 10f, Random.Range(-13f, 190f)),
    Quaternion.identity, 0, parameter);
    ViewManager.VM.inGame();
    // addExpd applies no level-up; the stored 1500 is converted into levels on the next addExp.
    GameObject.Find("GameManager").GetComponent<GameManager>().addExpd(1500);
  }
}
