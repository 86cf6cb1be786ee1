/*
 * Coin pickup with the same master-side lifetime of about 30 seconds as the other pickups. The
 * owner of the touching player adds one gold to PlayerPrefs and asks the master to remove it.
 */
using UnityEngine;

public class gold : MonoBehaviour
{

    private float age;
    bool active = true;

    // Use this for initialization
    void Start()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 30f));
        check();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void check()
    {
        if (transform.parent == null)
        {
            transform.parent = GameObject.Find("GoldManager").transform;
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
                Player_Controller p = coll.GetComponent<Player_Controller>();
                if (p.pv.isMine)
                {
                    SoundManager.SM.PlayAudio(SoundManager.SM.GetCoin, 1f);
                    // An unset Gold counts as 10, so the first coin stores 11.
                    PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 10) + 1);
                    PlayerPrefs.Save();
                    GetComponent<PhotonView>().RPC("Deleted", PhotonTargets.MasterClient);

                }
                // The gold award above does not check Alive; only disabling does, so a touch by a
                // dead player leaves the coin active.
                if (p.Alive)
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
