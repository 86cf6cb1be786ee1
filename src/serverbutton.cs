using UnityEngine;

public class serverbutton : MonoBehaviour {

    public GameObject sp;
    // Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClicked()
    {
        // Only opens the server panel; the server choice goes through ServerManager.ServerSelect.
        sp.SetActive(true);
    }
}
