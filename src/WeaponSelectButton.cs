using UnityEngine;

/// <summary>
/// This class has no behaviour of its own.
/// </summary>
public class WeaponSelectButton : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClicked()
    {
        // Opens the weapon panel, which rebuilds the lock state on every open.
        ViewManager.VM.inWeapon();
    }
}
