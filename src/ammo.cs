/*
 * Spinning ammo pickup shared over Photon. Every client parents it under AmmoManager and runs the
 * pickup check. Only the owner of the touching player adds ammo, and only the master client ages
 * and destroys the pickup.
 */
using UnityEngine;

public class ammo : MonoBehaviour
{

    private float age;
    bool active = true;
    private Vector3 spin = new Vector3(0f, 1f, 0f);
    private Vector3 fastSpin = new Vector3(0f, 10f, 0f);

    public int ammotype = 9;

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
            transform.parent = GameObject.Find("AmmoManager").transform;
        }
        // Only the master ages it; age passes 30 on the 31st check, about 30 seconds after Start.
        if (PhotonNetwork.isMasterClient)
        {
            age += 1f;
            if (age > 30f)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
        // Re-schedules once per second for as long as the object exists.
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
                    SoundManager.SM.PlayAudio(SoundManager.SM.Ammo, 1f);
                    // Weapon 9 gets 5 to 29 rounds, otherwise weapon 10 gets 2 to 7, because the
                    // upper bound of Random.Range is exclusive.
                    if (ammotype == 9)
                        coll.GetComponent<Player_Controller>().Weapon9ammo += Random.Range(5, 30);
                    else
                        coll.GetComponent<Player_Controller>().Weapon10ammo += Random.Range(2, 8);

                    // The master destroys it for all clients.
                    GetComponent<PhotonView>().RPC("Deleted", PhotonTargets.MasterClient);

                }
                // Set on every client that sees the touch, so a second pickup cannot happen and
                // the fast spin plays until removal.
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
