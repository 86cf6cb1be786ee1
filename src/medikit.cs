/*
 * Healing pickup shared over Photon. It spins, is parented under "Medi" and is destroyed by the
 * master about 30 seconds after Start. A touch by the local player passes a random amount to
 * GM.HPHitp.
 */
using UnityEngine;

public class medikit : MonoBehaviour
{

    private float age;
    bool active = true;
    private Vector3 spin = new Vector3(0f, 1f, 0f);
    private Vector3 fastSpin = new Vector3(0f, 10f, 0f);

    // Use this for initialization
    void Start()
    {
        // Unlike the other pickups, no starting rotation is set.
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
            transform.parent = GameObject.Find("Medi").transform;
        }
        if (PhotonNetwork.isMasterClient)
        {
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
                    SoundManager.SM.PlayAudio(SoundManager.SM.GetMedi, 1f);
                    // The amount is 2 to 8, because the upper bound of Random.Range is exclusive.
                    coll.GetComponent<Player_Controller>().GM.HPHitp(Random.Range(2, 9));
                    GetComponent<PhotonView>().RPC("Deleted", PhotonTargets.MasterClient);

                }
                // Set on every client, so the kit cannot be taken twice.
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
