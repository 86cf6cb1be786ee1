/*
 * Switches which menu panels are visible for the login, menu, in-game and weapon-pick states, and
 * forwards alert messages. Other scripts reach it through the static VM set in Start.
 */
using UnityEngine;

public class ViewManager : MonoBehaviour
{
    public static ViewManager VM;

    public GameObject MainMenu;
    public GameObject PlayMenu;
    public GameObject WeaponMenu;
    public GameObject LobbyMenu;
    public GameObject ServerPanel;
    public GameObject Alret;
    public GameObject Model;
    public GameObject Grenade;

    public GameManager GM;
    // Use this for initialization
    void Start()
    {
        VM = this;
        Shader.WarmupAllShaders();
        inLogin();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows only the lobby panel and resets the game state; ServerManager calls this on every
    /// connect.
    /// </summary>
    public void inLogin()
    {
        ServerPanel.SetActive(false);
        MainMenu.SetActive(false);
        PlayMenu.SetActive(false);
        WeaponMenu.SetActive(false);
        Model.SetActive(false);
        LobbyMenu.SetActive(true);
        GM.Reset();
    }

    /// <summary>
    /// WeaponMenu and ServerPanel keep whatever state they had.
    /// </summary>
    public void inMenu()
    {
        MainMenu.SetActive(true);
        GM.getGold();
        PlayMenu.SetActive(false);
        Model.SetActive(true);
        LobbyMenu.SetActive(true);
        Camera.main.GetComponent<AudioListener>().enabled = true;

    }

    public void inGame()
    {
        LobbyMenu.SetActive(false);
        MainMenu.SetActive(false);
        PlayMenu.SetActive(true);
        Model.SetActive(false);
    }

    public void inWeapon()
    {
        WeaponMenu.SetActive(true);
        // open refreshes which weapons are unlocked each time the menu appears.
        WeaponMenu.GetComponent<WeaponSelect>().open();
    }

    public void inGrenade(bool vis)
    {
        if(vis)
        {
            Grenade.SetActive(true);
        }
        else
        {
            Grenade.SetActive(false);
        }
    }

    /// <summary>
    /// This and AlretText1s differ only in the last argument passed to setText.
    /// </summary>
    public void AlretText(string s)
    {
        Alret.GetComponent<AlertText>().setText(s, 3, 2);
    }
    public void AlretText1s(string s)
    {
        Alret.GetComponent<AlertText>().setText(s, 3, 1);
    }
}
