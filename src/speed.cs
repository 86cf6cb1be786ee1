/*
 * A spinning speed pickup. When the local player's own character enters its trigger, it plays the
 * speed sound, sets that player's speedtime to 5 and asks the master client, by RPC, to destroy it
 * over the network. The master client also destroys it once it is about 30 seconds old. After any
 * Player touch it turns inactive and spins ten times faster until removed.
 */
using UnityEngine;

/// <summary>
/// A speed pickup that makes the player fast for a few seconds through speedtime.
/// </summary>
public class speed : MonoBehaviour
{

    private float age;
    bool active = true;
    private Vector3 spin = new Vector3(0f, 1f, 0f);
    private Vector3 fastSpin = new Vector3(0f, 10f, 0f);

    // Use this for initialization
    void Start()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 30f));
        check();
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            transform.Rotate(spin);
        }
        else
        {
            transform.Rotate(fastSpin);
        }
    }

    void check()
    {
        if (transform.parent == null)
        {
            transform.parent = GameObject.Find("ItemManager").transform;
        }
        if (PhotonNetwork.isMasterClient)
        {
            // check repeats every second through Invoke, so age counts seconds, but only on the
            // master client. On the 31st check age is 31, which is above 30, and the pickup is
            // destroyed.
            age += 1f;
            if (age > 30f)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
        Invoke("check", 1f);
    }

    public void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            if (active)
            {
                if (coll.GetComponent<Player_Controller>().pv.isMine)
                {
                    SoundManager.SM.PlayAudio(SoundManager.SM.GetSpeed, 1f);
                    coll.GetComponent<Player_Controller>().speedtime = 5f;
                    GetComponent<PhotonView>().RPC("Deleted", PhotonTargets.MasterClient);
                }
                // Set for any Player touch, not only the local one, so a second touch does nothing
                // and every client shows the fast spin.
                active = false;
            }
        }
    }

    [PunRPC]
    public void Deleted()
    {
        PhotonNetwork.Destroy(gameObject);
    }
}
