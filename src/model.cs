/*
 * Dresses the menu character from the saved "Base" and "Item" PlayerPrefs, with defaults 36 and
 * 20. Clicks on objects tagged Item or Skin become paid random changes through SkinManager.
 */
using UnityEngine;

public class model : MonoBehaviour {

    public SkinManager SM;

	// Use this for initialization
	void Start () {
        SM.m = new Material(SM.shader);
        SM.m.SetTexture("_MainTex", Resources.Load("Skin/" + PlayerPrefs.GetInt("Base", 36)) as Texture);
        for (int i = 0; i < SM.item.Length; i++)
            SM.item[i].SetActive(false);
        SM.item[PlayerPrefs.GetInt("Item", 20)].SetActive(true);
        SM.Base.material = SM.m;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Only the first collider hit counts, and each change costs 10 gold.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag.Equals("Item"))
                {
                    SM.RandomItem();
                }
                else if (hit.transform.tag.Equals("Skin"))
                {
                    SM.RandomSkin();
                }
            }
        }
	}
}
