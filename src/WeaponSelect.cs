/*
 * Shows the weapon-pick panel, locks or unlocks its buttons, and sends the chosen weapon to the
 * local player. open sets each button from the player's level and ammo. A click through OnClicked
 * updates the current-weapon image and the ammo label, tells the player and hides the panel. Each
 * entry point looks up GameManager by name on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelect : MonoBehaviour {
    GameManager GM;
    public Image WC;
    /// <summary>
    /// Unlocked sprites. open indexes them by child position, while OnClicked indexes them by
    /// weapon number minus one.
    /// </summary>
    public Sprite[] w = new Sprite[10];
    /// <summary>
    /// Locked sprites, indexed by child position.
    /// </summary>
    public Sprite[] wd = new Sprite[10];
    public void open()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        // Every call first locks children 1 to 9; child 0 is never touched here, so it keeps its
        // state from the scene.
        for (int j = 1; j < 10; j++)
        {
            transform.GetChild(j).GetComponent<Image>().sprite = wd[j];
            transform.GetChild(j).GetComponent<Button>().enabled = false;
        }
        // The nested checks make the thresholds cumulative: child k from 1 to 7 unlocks at level
        // 2k+1. For example, level 8 unlocks children 1, 2 and 3, whose thresholds are 3, 5 and 7.
        if (GM.Level >= 3)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = w[1];
            transform.GetChild(1).GetComponent<Button>().enabled = true;
            if (GM.Level >= 5)
            {
                transform.GetChild(2).GetComponent<Image>().sprite = w[2];
                transform.GetChild(2).GetComponent<Button>().enabled = true;
                if (GM.Level >= 7)
                {
                    transform.GetChild(3).GetComponent<Image>().sprite = w[3];
                    transform.GetChild(3).GetComponent<Button>().enabled = true;
                    if (GM.Level >= 9)
                    {
                        transform.GetChild(4).GetComponent<Image>().sprite = w[4];
                        transform.GetChild(4).GetComponent<Button>().enabled = true;
                        if (GM.Level >= 11)
                        {
                            transform.GetChild(5).GetComponent<Image>().sprite = w[5];
                            transform.GetChild(5).GetComponent<Button>().enabled = true;
                            if (GM.Level >= 13)
                            {
                                transform.GetChild(6).GetComponent<Image>().sprite = w[6];
                                transform.GetChild(6).GetComponent<Button>().enabled = true;
                                if (GM.Level >= 15)
                                {
                                    transform.GetChild(7).GetComponent<Image>().sprite = w[7];
                                    transform.GetChild(7).GetComponent<Button>().enabled = true;
                                }
                            }
                        }                        
                    }
                }
            }
        }
        // Children 8 and 9 do not depend on level. They unlock only with more than 10 rounds of
        // weapon 9 or weapon 10 ammo, so they stay locked before the local player has spawned.
        if (GM.PC != null && GM.PC.Weapon9ammo > 10)
        {
            transform.GetChild(8).GetComponent<Image>().sprite = w[8];
            transform.GetChild(8).GetComponent<Button>().enabled = true;
        }
        if (GM.PC != null && GM.PC.Weapon10ammo > 10)
        {
            transform.GetChild(9).GetComponent<Image>().sprite = w[9];
            transform.GetChild(9).GetComponent<Button>().enabled = true;
        }
    }
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClicked(int Weapon)
    {
        if (GM==null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }


        // The label resets to "0" for every weapon; only weapon 8 replaces it with "Sword".
        GM.AmmoText.text = 0 + string.Empty;
        // Weapon numbers 1 to 10 map to w[Weapon - 1]; any other number keeps the current image.
        if (Weapon == 1)
        {
            WC.sprite = w[0];
        }
        else if (Weapon == 2)
        {
            WC.sprite = w[1];
        }
        else if (Weapon == 3)
        {
            WC.sprite = w[2];
        }
        else if (Weapon == 4)
        {
            WC.sprite = w[3];
        }
        else if (Weapon == 5)
        {
            WC.sprite = w[4];
        }
        else if (Weapon == 6)
        {
            WC.sprite = w[5];
        }
        else if (Weapon == 7)
        {
            WC.sprite = w[6];
        }
        else if (Weapon == 8)
        {
            WC.sprite = w[7];
            GM.AmmoText.text = "Sword";
        }
        else if (Weapon == 9)
        {
            WC.sprite = w[8];
        }
        else if (Weapon == 10)
        {
            WC.sprite = w[9];
        }

        // Before the local player exists, a choice changes only the panel.
        if (GM.PC != null)
        {
            GM.PC.WeaponSend(Weapon);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the panel without choosing a weapon.
    /// </summary>
    public void OnClicked2()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        gameObject.SetActive(false);
    }
}
