/*
 * Relays trigger hits on an AI's child collider to the parent Ai's PhotonView. Score boxes add
 * score for everyone, and swords and explosions report damage to the master client.
 */
using UnityEngine;

public class aiget : MonoBehaviour {

    public Ai AI;
    // Use this for initialization
    void Start () {
        AI = transform.parent.GetComponent<Ai>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("ScoreBox"))
        {
            // Integer bonus with a floor of 1, e.g. aiai 10 and 3 children give 7 / 2 = 3 times
            // the box score.
            int s = (AI.GM.aiai - AI.GM.PM.childCount)/2;
            if (s < 1)
                s = 1;
            AI.pv.RPC("scoreup", PhotonTargets.All, coll.GetComponent<ScoreBox>().Score * s);
        }
        if (coll.tag.Equals("Sword"))
        {
            // Sent as power followed by the attacker's id.
            object[] s = new object[2];
            s[0] = coll.GetComponent<Sword>().Power;
            s[1] = coll.GetComponent<Sword>().PC.PID;
            AI.pv.RPC("shot", PhotonTargets.MasterClient, s);
        }
        else if (coll.tag.Equals("Explosion"))
        {
            object[] s = new object[2];
            s[0] = coll.GetComponent<Explosion>().Power;
            s[1] = coll.GetComponent<Explosion>().Owner;
            AI.pv.RPC("shot", PhotonTargets.MasterClient, s);
        }
    }
}
