/*
 * Grenade pickup that spins and lives about 30 seconds on the master. A touch by the local player
 * adds one grenade, shows the grenade UI with the new count and asks the master to remove the
 * pickup.
 */
using UnityEngine;

public class grena : MonoBehaviour
{

    private float age;
    bool active = true;
    private Vector3 spin = new Vector3(0f, 1f, 0f);
    private Vector3 fastSpin = new Vector3(0f, 5f, 0f);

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
            transform.parent = GameObject.Find("GManager").transform;
        }
        // Only the master ages it; age passes 30 on the 31st once-a-second check, and the destroy
        // then reaches every client.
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
                    SoundManager.SM.PlayAudio(SoundManager.SM.Grenade, 1f);
                    // The count is kept on the player; the lines below show it in the first child
                    // Text of the Grenade panel.
                    coll.GetComponent<Player_Controller>().GrenadeCount += 1;
                    GetComponent<PhotonView>().RPC("Deleted", PhotonTargets.MasterClient);
                    ViewManager.VM.inGrenade(true);
                    ViewManager.VM.Grenade.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = coll.GetComponent<Player_Controller>().GrenadeCount + string.Empty;
                }
                // Set on every client that sees the touch, so a second touch does nothing and the
                // faster spin plays until removal.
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
