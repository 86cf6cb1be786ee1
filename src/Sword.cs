using UnityEngine;

public class Sword : MonoBehaviour {
    public Player_Controller PC;
    private AudioSource AS;
    public int Power = 3;
	// Use this for initialization
	void Start () {
        AS = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // The looping sword sound plays only on copies owned by other clients, never on the local
        // player's own sword.
        if (!AS.isPlaying && !PC.pv.isMine)
        {
            AS.loop = true;
            AS.Play();
        }
	}
}
