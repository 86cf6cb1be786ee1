/*
 * Sets an avatar's body texture and its one visible accessory. AI avatars pick both at random in
 * Start. The menu model pays 10 gold for a random skin or item and saves the result to the "Base"
 * and "Item" PlayerPrefs, which model.cs reads back.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {

    public Shader shader;
    public SkinnedMeshRenderer Base;
    public Material m;
    public bool ai = false;
    // Use this for initialization
    
    public GameObject[] item = new GameObject[21];

	void Start () {
        if (ai)
        {
            m = new Material(shader);
            // Textures load from Resources as "Skin/<n>", with n from 1 to 110 because the upper
            // bound of Random.Range is exclusive.
            m.SetTexture("_MainTex", Resources.Load("Skin/" + Random.Range(1,111)) as Texture);
            for (int i = 0; i < item.Length; i++)
                item[i].SetActive(false);
            // Picks 0 to 19, so the last of the 21 slots is never chosen here.
            item[Random.Range(0, 20)].SetActive(true);
            Base.material = m;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Setting(int skin, int it)
    {
        // The material is created on first use and shared by later calls.
        if (m == null)
        {
            m = new Material(shader);
            Base.material = m;
        }
        m.SetTexture("_MainTex", Resources.Load("Skin/" + skin) as Texture);
        for (int i = 0; i < item.Length; i++)
            item[i].SetActive(false);
        item[it].SetActive(true);
    }

    public void RandomSkin()
    {
        // Gold is read from PlayerPrefs; below 10 nothing is spent or changed.
        if(PlayerPrefs.GetInt("Gold", 0)<10)
        {
            ViewManager.VM.AlretText("Need more Gold");
        }
        else
        {
            GameManager.GM.setGold(PlayerPrefs.GetInt("Gold", 0)-10);
            SoundManager.SM.PlayAudio(SoundManager.SM.Change, 1);
        if (m == null)
        {
            m = new Material(shader);
            Base.material = m;
        }
        int i = Random.Range(1, 111);
        PlayerPrefs.SetInt("Base", i);
        m.SetTexture("_MainTex", Resources.Load("Skin/" + i) as Texture);
        }
    }

    public void RandomItem()
    {

        if (PlayerPrefs.GetInt("Gold", 0) < 10)
        {
            ViewManager.VM.AlretText("Need more Gold");
        }
        else
        {
            GameManager.GM.setGold(PlayerPrefs.GetInt("Gold", 0) - 10);

            SoundManager.SM.PlayAudio(SoundManager.SM.Change, 1);

            if (m == null)
            {
                m = new Material(shader);
                Base.material = m;
            }
            int i = Random.Range(0, 20);
            PlayerPrefs.SetInt("Item", i);
            for (int j = 0; j < item.Length; j++)
                item[j].SetActive(false);
            item[i].SetActive(true);
        }
    }

}
