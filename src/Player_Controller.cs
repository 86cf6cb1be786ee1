/*
 * Drives one networked player avatar over Photon, with a copy of it on every client; only the
 * owning copy (pv.isMine) runs the timers, gravity, the Return-key input and damage handling.
 * Start reads instantiationData: 0 is the player ID, 1 the display name, 2 and 3 the skin values,
 * and 4 the weapon that remote copies apply. Weapons are switched and fired through RPCs sent to
 * all clients. WeaponSetting loads the fire interval, magazine size and reload time, and ShootRPC
 * recycles or creates bullets. FixedUpdate drives rate limits, reload timing and automatic fire
 * from the one shared _timespan clock. Damage from Explosion and Sword triggers leads to dead,
 * which broadcasts kill so every copy plays the death and the killer's client gets its reward.
 */
using UnityEngine;
using System.Text;

public class Player_Controller : MonoBehaviour {
	/// <summary>
	/// Movement divisor used by Control, where a larger value means slower movement; the owner's
	/// FixedUpdate switches it between 3.3 and 2.5 depending on speedtime.
	/// </summary>
	private float Speed_Vogan = 3.3f;
	CharacterController cc;
    Animator ani;
	public PhotonView pv;
    
    public Transform hand;
    public Transform shotpoint;
    public int PID = 0;
    /// <summary>
    /// Added to the divisor in Control, while Speed_Vogan3 is subtracted from it; Start resets this
    /// one to 0.
    /// </summary>
    public float Speed_Vogan2 = 0.0f;
    public float Speed_Vogan3 = 0.0f;
    private float Speed = 0.0f;
    


	/// <summary>
	/// While true the owner cannot fire, and FixedUpdate waits for _timespan to pass
	/// Wepon_Reload_time before clearing it.
	/// </summary>
	bool reload=true;
    /// <summary>
    /// Seconds since the last shot or the end of a reload, advanced only while Alive; it is
    /// compared with Wepon_Rapid for rate limiting, with Wepon_Reload_time for reloads, and with
    /// 0.3 to clear the Shoot_b animation flag.
    /// </summary>
    private float _timespan = 0.0f;
    /// <summary>
    /// Grenade cooldown in seconds, counted down in the owner's FixedUpdate and set to 1 by each
    /// throw.
    /// </summary>
    private float _timespangrenade = 0.0f;
    /// <summary>
    /// Current weapon, 1 to 10, shown by HandWeapon entry Weapon - 1.
    /// </summary>
    public int Weapon = 1;
    /// <summary>
    /// Weapon to go back to when weapon 9 or 10 runs out; WeaponSetting stores 1 instead of 9 or
    /// 10, so it always names weapons 1 to 8.
    /// </summary>
    int LastWeapon = 1;
    /// <summary>
    /// Decremented per shot; the display shows ammo minus 10, and the weapon is dropped at 10, so
    /// 13 gives three shots: 12, 11, then 10 triggers the switch.
    /// </summary>
    public int Weapon9ammo = 13;
    public int Weapon10ammo = 13;
    /// <summary>
    /// Minimum seconds between shots; the defaults here match the values WeaponSetting gives weapon
    /// 1.
    /// </summary>
    float Wepon_Rapid=0.5f;
    /// <summary>
    /// Shots per magazine; the ammo display shows Wepon_Reload - Shoot_Count.
    /// </summary>
    int Wepon_Reload = 8;
    float Wepon_Reload_time = 2.5f;
    float Wepon_gap = 0.8f;
    int Shoot_Count = 0;
    /// <summary>
    /// Latches so the interstitial ad is loaded or shown at most once during this avatar's death
    /// countdown.
    /// </summary>
    bool adload = false;
    bool adview = false;
    /// <summary>
    /// Spare bullet pool: ShootRPC takes bullets from the children of this transform before
    /// instantiating new ones.
    /// </summary>
    Transform BG;
    /// <summary>
    /// Parent given to every fired bullet, both reused and newly created.
    /// </summary>
    Transform BS;
    /// <summary>
    /// Muzzle effect transform, moved to the firing point on each shot; PS is its particle system.
    /// </summary>
    Transform PP;
    ParticleSystem PS;
    Transform PM;

    public int MaxHP = 10;
    public int HP = 10;
    public bool Alive = true;
    /// <summary>
    /// Seconds between death and the avatar's destruction; the ad logic runs once this drops to 2
    /// or below.
    /// </summary>
    public float Alivetime = 3.0f;
    public GameManager GM;

    /// <summary>
    /// One child of hand per weapon; only the first weaponcount - 1 entries are filled, for weapons
    /// 1 to 10.
    /// </summary>
    public GameObject[] HandWeapon;
  
    public int score = 0;

    /// <summary>
    /// Set on every copy by ShootRPC_Auto while the fire button is held for weapons 2 and 6, so
    /// each copy's FixedUpdate fires in step; autoshootowner is the shooter ID passed to bullets.
    /// </summary>
    bool autoshoot = false;
    int autoshootowner=0;

    public string name = "none";
    public TextMesh NamePan;

    public float speedtime = 0;
    AudioSource AS;
    /// <summary>
    /// Array size is 11, but the loops stop at weaponcount - 1, so index 10 stays null.
    /// </summary>
    int weaponcount = 11;
    public bool AI = false;

    /// <summary>
    /// Owner-side countdown; when it reaches zero, GM.HPHitp is called and the countdown restarts,
    /// and each hit sets it to 12.
    /// </summary>
    public float hptime;
    public int GrenadeCount;

    /// <summary>
    /// Restores life and HP before Start and before any RPC reaches this copy.
    /// </summary>
    void Awake()
    {
        Alive = true;
        MaxHP = 10;
        HP = 10;
    }
	// Use this for initialization
	void  Start () {        
        PM = GameObject.Find("PlayerManager").transform;
        transform.parent = PM;
        HandWeapon = new GameObject[weaponcount];
        pv = GetComponent<PhotonView>();
        BG = GameObject.Find("Bullet_Gabage").transform;
        BS = GameObject.Find("Bullets").transform;
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
  
        PP = transform.FindChild("Shoot_eff");
        PS = PP.GetComponent<ParticleSystem>();
        ani = GetComponent<Animator>();
        AS = GetComponent<AudioSource>();
        Speed_Vogan2 = 0;
        // Takes children 0 to 9 of hand, so hand needs at least ten children or GetChild throws.
        for (int i = 0; i < weaponcount - 1; ++i)
        {
            HandWeapon[i] = hand.GetChild(i).gameObject;
            HandWeapon[i].SetActive(false);
        }
        if (pv.isMine)
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the owner makes itself master client, so RPCs sent to the master
                // client, such as GoldGenerator, then run on this client.
                PhotonNetwork.SetMasterClient(PhotonNetwork.player);
            }
            GoogleAnalytics.Send("Start");
            cc = GetComponent<CharacterController>();
            GM.PC = this;
            GM.MyID = PhotonNetwork.player.ID;
            PID = PhotonNetwork.player.ID;
            GameObject.Find("JoyStick_Connecter").GetComponent<JoystickConnecter>().PC = this;
            // The owner does not read index 0; it takes its ID from its own Photon player.
            name = (string)pv.instantiationData[1];
            NamePan.text = (string)pv.instantiationData[1];
            // Both calls go out as RPCs to all clients, so remote copies learn the score and
            // weapon 1; WeaponSetting also sets reload on the owner, so it starts in a reload
            // cycle.
            _scoreup();
            WeaponSend(1);

            Camera.main.GetComponent<Follow_Camera>().Target = transform;
            // Moves the audio listener from the camera onto the avatar, so sounds are heard from
            // the player's position.
            Camera.main.GetComponent<AudioListener>().enabled = false;
            gameObject.AddComponent<AudioListener>();
            ViewManager.VM.inGrenade(false);
        }
        else
        {
            // Remote copies take the ID and weapon from instantiation data and set Speed_f to 1
            // for their run animation.
            PID = (int)pv.instantiationData[0];
            name = (string)pv.instantiationData[1];
            NamePan.text = (string)pv.instantiationData[1];
            WeaponSetting((int)pv.instantiationData[4]);
            ani.SetFloat("Speed_f", 1);
          
        }

        GetComponent<SkinManager>().Setting((int)pv.instantiationData[2],(int)pv.instantiationData[3]);
        // After one second, swordpan realigns the weapon with the animator state.
        Invoke("swordpan", 1);
	}

    /// <summary>
    /// If the animator is in the melee type (2) while Weapon is not 8, switches to weapon 8 so both
    /// agree.
    /// </summary>
    void swordpan()
    {
        if (ani.GetInteger("WeaponType_int") == 2 && Weapon !=8)
        {
            WeaponSetting(8);
        }
    }
    /// <summary>
    /// Sends to all clients including this one, so every copy of this avatar runs WeaponSetting
    /// with the same value.
    /// </summary>
    public void WeaponSend(int w)
    {
        pv.RPC("WeaponSetting", PhotonTargets.All, w);
    }
    /// <summary>
    /// j is the weapon number minus one; only that child is activated, and it becomes the
    /// shotpoint.
    /// </summary>
    void WeaponChange(int j)
    {
        for (int i = 0; i < weaponcount - 1; ++i)
        {
            if (i == j)
            {
                HandWeapon[i].SetActive(true);
                shotpoint = HandWeapon[i].transform;
            }
            else
            {
                HandWeapon[i].SetActive(false);
            }
        }
    }
    

	/// <summary>
	/// The part before the isMine check runs on every copy, keeping the reload and automatic-fire
	/// timing in step; everything after it runs only on the owner.
	/// </summary>
	void FixedUpdate(){
        if (pv == null)
        {
            return;
        }
        if (Alive)
        {
            _timespan += Time.fixedDeltaTime;
        }
        if (_timespan > 0.3f)
        {
            ani.SetBool("Shoot_b",false);
        }
		if(reload)
        {
			
			// Ending a reload sets _timespan to Wepon_Rapid so the next shot is allowed at once.
			// For weapon 2, after 3 s of reload _timespan becomes 0.2, and Shoot's check passes
			// immediately.
			if(_timespan>Wepon_Reload_time)
			{
                ani.SetBool("Reload_b", false);
				Shoot_Count=0;
				_timespan=Wepon_Rapid;
                reload = false;
                // Weapons 9 and 10 show their own ammo counts instead of the magazine count.
                if (pv.isMine && Weapon != 9 && Weapon != 10)
                {
                    GM.AmmoText.text = (Wepon_Reload-Shoot_Count).ToString();
                }
                AS.clip = SoundManager.SM.Reload2;
                AS.Play();
            }
            else
            {
                // Reload1 is restarted whenever it stops for as long as the reload lasts, and
                // Reload2 plays once when it ends.
                if (!AS.isPlaying)
                {
                    AS.clip = SoundManager.SM.Reload1;
                    AS.Play();
                }
            }
		}
		else if(Weapon==6||Weapon == 2)
        {
			// Each copy spawns automatic-fire bullets locally by calling ShootRPC directly, with
			// no message per shot. Weapon 6 fires every 0.08 s, emptying 100 rounds in about 8 s,
			// and then reloads for 6 s.
			if(autoshoot)
            {
				if(_timespan>= Wepon_Rapid)
                {
					_timespan=0;
                    // With only two entries, ShootRPC takes its i.Length <= 2 branch and places
                    // bullets at the local shootpoint and rotation.
                    object[] o = new object[2];
                    o[0] = Weapon;
                    o[1] = autoshootowner;
                    if (pv.isMine) {
						Shoot_Count++;
                        GM.AmmoText.text = (Wepon_Reload - Shoot_Count).ToString();
                    }
					ShootRPC(o);
					// Shoot_Count grows only on the owner, so only the owner gets here; it tells
					// remote copies to reload, and ShootRPC_Reloaded resets their counts.
					if(Shoot_Count>=Wepon_Reload)
					{
						pv.RPC("ShootRPC_Reloaded", PhotonTargets.All, null);
                        ani.SetBool("Reload_b", true);
						 reload=true;
					}
				}
			}
		}

        if (!pv.isMine)
        {
            return;
        }
        if (_timespangrenade > 0)
        {
            _timespangrenade -= Time.fixedDeltaTime;
        }
        // When GM.killtime runs out, the kill streak in GM.killcount is reset.
        if (GM.killtime > 0)
        {
            GM.killtime -= Time.fixedDeltaTime;
        }
        else
        {
            GM.killcount = 0;
        }
        // p is MaxHP / 10 capped at 3. MaxHP 10 gives p = 1 and the next call 6 s later; MaxHP 45
        // gives 4, capped to 3, and the next call 10 s later.
        if (hptime <= 0)
        {
            int p = MaxHP / 10;
            if (p > 3) p = 3;
            GM.HPHitp(p);
            hptime = 4 + p * 2;
        }
        else
        {
            hptime -= Time.fixedDeltaTime;
        }
        // A smaller divisor means faster movement, but Control raises any divisor below 3 to 2.8,
        // so 2.5 only takes effect as 2.8.
        if (speedtime > 0)
        {
            speedtime -= Time.fixedDeltaTime;
            if (Speed_Vogan != 2.5f)
            {
                Speed_Vogan = 2.5f;
            }
        }
        else
        {
            if (Speed_Vogan != 3.3f)
            {
                Speed_Vogan = 3.3f;
            }
        }
        
        // Applied on every physics step as constant gravity, even while dead.
        cc.Move(new Vector3(0, -0.1f, 0));
        if (Alive)
        {
            // A fall is a local death: no kill RPC is sent, no killer is rewarded, and the
            // player's score is reset to 0.
            if (transform.position.y<-5)
            {
                Alive = false;
                AS.clip = SoundManager.SM.Dead;
                AS.Play();
                ani.SetBool("Death_b", true);
                GM.AlretText.GetComponent<AlertText>().setText("Death from a fall", 2, 3f);
                PhotonNetwork.player.SetScore(0);
            }
        }
      
        // Death countdown: when it ends, GM is reset, the menu opens and the avatar is
        // network-destroyed, which removes it on all clients.
        if (!Alive)
        {
            Alivetime -= Time.fixedDeltaTime;
            if (Alivetime <= 0)
            {
                GM.Reset();
                ViewManager.VM.inMenu();
                GoogleAnalytics.Send("Dead");
                PhotonNetwork.Destroy(gameObject);

            }
            else if(Alivetime <= 2)
            {
               
                // ADCount is raised in dead. At 2, an ad is preloaded; at 3 or more, one is shown
                // and the count is reset.
                if (GM.ADCount >= 3)
                {
                    if (!adview)
                    {
                        adview = true;
                        if (!GoogleMobileAd.IsInterstitialReady)
                        {
                            GoogleMobileAd.LoadInterstitialAd();
                        }
                        GoogleMobileAd.ShowInterstitialAd();
                        GM.ADCount = 0;
                    }
                }
                else if (GM.ADCount == 2)
                {
                    if (!adload)
                    {
                        adload = true;
                        if (!GoogleMobileAd.IsInterstitialReady)
                        {
                            GoogleMobileAd.LoadInterstitialAd();
                        }
                    }
                }
            }

            return;
        }
      
        // The Return key fires; Shoot repeats the Alive and reload checks itself.
        if (!reload)
        {
            if (Input.GetKey(KeyCode.Return))
            {
                Shoot();
            }
        }
	}
    /// <summary>
    /// Pushes GM.Score into the score field of every copy of this avatar.
    /// </summary>
    public void _scoreup()
    {
        pv.RPC("scoreup", PhotonTargets.All, GM.Score);
    }

    [PunRPC]
    void scoreup(int s)
    {
        score = s;
    }
    /// <summary>
    /// Runs on every copy, reached through RPC or a direct call. An unknown number leaves the
    /// weapon fields unchanged, but the owner block and the animator step below still run.
    /// </summary>
    [PunRPC]
    void WeaponSetting(int weapon)
    {


        // Storing 1 instead of 9 or 10 means that when those weapons run out, Shoot hands back a
        // regular weapon.
        if (Weapon == 9 || Weapon == 10)
        {
            LastWeapon = 1;
        }
        else {
            LastWeapon = Weapon;
        }

        if (weapon == 1)
        {
            WeaponChange(0);
            Weapon = 1;
            Wepon_Rapid= 0.5f;
            Wepon_Reload= 8;
            Wepon_Reload_time = 2.5f;
            Wepon_gap = 0.8f;
        }
        else if (weapon == 2)
        {
            WeaponChange(1);
            Weapon = 2;
            Wepon_Rapid = 0.2f;
            Wepon_Reload = 20;
            Wepon_Reload_time = 3;
            Wepon_gap = 1.0f;
        }
        else if(weapon == 3)
        {
            WeaponChange(2);
            Weapon = 3;
            Wepon_Rapid = 1f;
            Wepon_Reload = 3;
            Wepon_Reload_time = 2;
            Wepon_gap = 1.2f;
        }
        else if(weapon == 4)
        {
            WeaponChange(3);
            Weapon = 4;
            Wepon_Rapid = 0.3f;
            Wepon_Reload = 24;
            Wepon_Reload_time = 3;
            Wepon_gap = 1.3f;
        }
        else if(weapon == 5)
        {
            WeaponChange(4);
            Weapon = 5;
            Wepon_Rapid = 1.2f;
            Wepon_Reload = 2;
            Wepon_Reload_time = 2.5f;
            Wepon_gap = 1.3f;
        }
        else if(weapon == 6)
        {
            WeaponChange(5);
            Weapon = 6;
            Wepon_Rapid = 0.08f;
            Wepon_Reload = 100;
            Wepon_Reload_time = 6;
            Wepon_gap = 1.4f;
        }
        else if(weapon == 7)
        {
            WeaponChange(6);
            Weapon = 7;
            Wepon_Rapid = 2;
            Wepon_Reload = 1;
            Wepon_Reload_time = 2.25f;
            Wepon_gap = 2f;
        }
        else if (weapon == 8)
        {
            // Melee has no magazine. On the owner, reload is set again below, but with a reload
            // time of 0 it ends on the next FixedUpdate, since _timespan > 0 there.
            WeaponChange(7);
            Weapon = 8;
            Wepon_Rapid = 1;
            Wepon_Reload = 0;
            Wepon_Reload_time = 0;
            Wepon_gap = 2f;
            reload = false;
        }
        else if (weapon == 9)
        {
            WeaponChange(8);
            Weapon = 9;
            Wepon_Rapid = 0.45f;
            Wepon_Reload = 0;
            Wepon_Reload_time = 2.5f;
            Wepon_gap = 2f;
            if (pv != null && pv.isMine)
            {
                // The display shows ammo minus 10, the number of shots left before the weapon is
                // dropped.
                GM.AmmoText.text = (Weapon9ammo - 10).ToString();
            }
        }
        else if (weapon == 10)
        {
            WeaponChange(9);
            Weapon = 10;
            Wepon_Rapid = 1;
            Wepon_Reload = 0;
            Wepon_Reload_time = 2.2f;
            Wepon_gap = 2f;
            if (pv != null && pv.isMine)
            {
                GM.AmmoText.text = (Weapon10ammo - 10).ToString();
            }
        }

        // Owner only: sets the camera value to 7 for weapons 5 and 10 and 6 otherwise, and forces
        // a reload. _timespan is not reset, so if it already exceeds the new reload time, the
        // reload ends on the next step.
        if (pv != null && pv.isMine)
        {
            if (Weapon == 5||Weapon == 10)
            {
                Camera.main.GetComponent<Follow_Camera>().vogan = 7;
            }
            else
            {
                Camera.main.GetComponent<Follow_Camera>().vogan = 6;
            }
            reload = true;
        }

        // Melee uses animator type 2 and everything else type 1 with Shoot_c cleared; any
        // exception here is caught and dropped after the weapon fields are already set.
        try
        {
            if (weapon == 8)
            {
                ani.SetInteger("WeaponType_int",2);
            }
            else
            {
                ani.SetInteger("WeaponType_int", 1);
                ani.SetBool("Shoot_c", false);
            }
        }
        catch(System.Exception ex)
        {
        }
    }
    



    /// <summary>
    /// The divisor is Speed_Vogan + Speed_Vogan2 - Speed_Vogan3, raised to 2.8 when below 3. A
    /// stick value of (1, 0) moves 1/3.3 ≈ 0.30 units per call at the base speed, or 1/2.8 ≈ 0.36
    /// while speedtime runs. The move is not scaled by frame time, and the avatar turns to face the
    /// stick direction.
    /// </summary>
    public void Control(Vector2 move)
    {
        if (!Alive)
        {
            return;
        }
        float vogan = Speed_Vogan + Speed_Vogan2 - Speed_Vogan3;
        if (vogan < 3) vogan = 2.8f;
   
        cc.Move(new Vector3(move.x / vogan, 0, move.y / vogan));
       transform.LookAt(new Vector3(transform.position.x + move.x, transform.position.y, transform.position.z + move.y));
        ani.SetFloat("Speed_f", 1);
     
    }

    /// <summary>
    /// Stops the run animation when the stick is released.
    /// </summary>
    public void Controld()
    {
        if (!Alive)
        {
            return;
        }

        ani.SetFloat("Speed_f",0);

    }

    /// <summary>
    /// Owner-side fire entry, branching by weapon. Each shot RPC carries the weapon, the shooter
    /// ID, the firing point (shotpoint position plus forward, scaled by shotpoint's local x scale)
    /// and the rotation.
    /// </summary>
    public void Shoot()
    {
        if (!Alive)
        {
            return;
        }
        if (reload)
        {
            return;
        }
        // Melee has no rate limit and sends a swing only while Shoot_c is false; ShootRPC sets it
        // true, and WeaponSetting clears it. The shooter ID sent is 0.
        if (Weapon == 8)
        {
            if (!ani.GetBool("Shoot_c"))
            {
                SoundManager.SM.PlayAudio(SoundManager.SM.sword, 1);
                object[] o = new object[4];
                o[0] = Weapon;
                o[1] = 0;
                o[2] = (shotpoint.position + transform.forward) * shotpoint.transform.localScale.x;
                o[3] = transform.rotation;
                pv.RPC("ShootRPC", PhotonTargets.All, o);
            }
            return;
        }else if(Weapon == 9)
        {
            // Rate-limited by Wepon_Rapid, with no magazine reload; when the ammo reaches 10, the
            // client returns to LastWeapon and sets reload.
            if (_timespan >= Wepon_Rapid)
            {
                Weapon9ammo--;
                _timespan = 0;
                object[] o = new object[4];
                o[0] = Weapon;
                o[1] = PhotonNetwork.player.ID;
                o[2] = (shotpoint.position + transform.forward) * shotpoint.transform.localScale.x;
                o[3] = transform.rotation;
                pv.RPC("ShootRPC", PhotonTargets.All, o);
            }

          

            if (Weapon9ammo <= 10)
            {

                GM.WS.OnClicked(LastWeapon);
                reload = true;
            }
        }
        else if (Weapon == 10)
        {
            if (_timespan >= Wepon_Rapid)
            {
                Weapon10ammo--;
                _timespan = 0;
                object[] o = new object[4];
                o[0] = Weapon;
                o[1] = PhotonNetwork.player.ID;
                o[2] = (shotpoint.position + transform.forward) * shotpoint.transform.localScale.x;
                o[3] = transform.rotation;
                pv.RPC("ShootRPC", PhotonTargets.All, o);
            }
            if (Weapon10ammo <= 10)
            {
                GM.WS.OnClicked(LastWeapon);
                reload = true;
            }
        }
        else if (Weapon == 6 || Weapon == 2)
        {
            // Weapons 2 and 6 only turn automatic fire on for every copy, and FixedUpdate does the
            // firing; presses while already firing are ignored.
            if (autoshoot)
            {
                return;
            }
            object[] o = new object[3];
            o[0] = true;
            o[1] = PhotonNetwork.player.ID;
            o[2] = Weapon;
            pv.RPC("ShootRPC_Auto", PhotonTargets.All, o);
        }
        else
        {
			// Rate-limited single shots, with a reload once the magazine is empty. Weapon 3 allows
			// three shots at least 1 s apart, then a 2 s reload.
			if(_timespan>=Wepon_Rapid)
			{
                
               
                Shoot_Count++;
				_timespan=0;
				object[] o = new object[4];
                o[0] = Weapon;
                o[1] = PhotonNetwork.player.ID;
                o[2] = (shotpoint.position + transform.forward) * shotpoint.transform.localScale.x;
                o[3] = transform.rotation;
                pv.RPC("ShootRPC", PhotonTargets.All, o);
            }
			if(Shoot_Count>=Wepon_Reload)
			{
                ani.SetBool("Reload_b",true);
				reload=true;
			}


		}

        if (Weapon != 10 && Weapon != 9)
        {
            GM.AmmoText.text = (Wepon_Reload - Shoot_Count).ToString();
        }else if (Weapon == 10)
        {
            GM.AmmoText.text = (Weapon10ammo - 10).ToString();
        }
        else if (Weapon == 9)
        {
            GM.AmmoText.text = (Weapon9ammo - 10).ToString();
        }
    }
	/// <summary>
	/// Fire-button release: tells every copy to stop automatic fire, and carries the weapon so
	/// out-of-step copies switch.
	/// </summary>
	public void dShoot()
    {
        if (Weapon == 6 || Weapon == 2)
        {
            object[] o = new object[3];
            o[0] = false;
            o[1] = PhotonNetwork.player.ID;
            o[2] = Weapon;
            pv.RPC("ShootRPC_Auto", PhotonTargets.All, o);
        }
    }
	/// <summary>
	/// The owner has already reset its own count in FixedUpdate, so only remote copies act here.
	/// </summary>
	[PunRPC]
	public void ShootRPC_Reloaded()
    {
        if (!pv.isMine)
        {
            reload = true;
            Shoot_Count = 0;
        }
	}

    /// <summary>
    /// o[0] turns firing on or off, o[1] is the shooter ID and o[2] the weapon, which is applied
    /// first when this copy holds a different one.
    /// </summary>
    [PunRPC]
    public void ShootRPC_Auto(object[] o)
    {
        if ((bool)o[0] == true)
        {
            autoshoot = true;
            autoshootowner = (int)o[1];
            if ((int)o[2] != Weapon)
            {
                WeaponSetting((int)o[2]);
            }
        }
        else
        {
            autoshoot = false;
            if ((int)o[2] != Weapon)
            {
                WeaponSetting((int)o[2]);
            }
        }
    }

    /// <summary>
    /// A throw needs a grenade, a live avatar and an expired cooldown. It starts 5 times the
    /// avatar's scale above shotpoint plus one unit forward, and the grenade button is hidden when
    /// the count reaches zero.
    /// </summary>
    public void throwGrenade()
    {
        if (GrenadeCount > 0)
        {
            if (Alive)
            {
                if (_timespangrenade <= 0)
                {
                    _timespangrenade = 1;
                    GrenadeCount--;
                    ViewManager.VM.Grenade.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = GrenadeCount.ToString();
                    object[] o = new object[3];
                    o[0] = PhotonNetwork.player.ID;
                    o[1] = new Vector3(shotpoint.position.x, shotpoint.position.y + 5 * transform.localScale.x, shotpoint.position.z) + transform.forward;
                    o[2] = this.transform.rotation;
                    pv.RPC("Grenade", PhotonTargets.All, o);
                    if (GrenadeCount <= 0)
                    {
                        if (pv.isMine)
                        {
                            ViewManager.VM.inGrenade(false);
                        }
                    }
                }
               
            }
          
        }
    }

    /// <summary>
    /// Each client instantiates its own local grenade with the same owner, impulse and torque,
    /// instead of one shared network object.
    /// </summary>
    [PunRPC]
    void Grenade(object[] i)
    {
        GameObject G = Instantiate(Resources.Load("Grenade") as GameObject, (Vector3)i[1], (Quaternion)i[2]) as GameObject;
        G.GetComponent<Grenade>().Owner = (int)i[0];
        G.GetComponent<Rigidbody>().AddForce(Vector3.up * 5, ForceMode.Impulse);
        G.GetComponent<Rigidbody>().AddTorque(new Vector3(50, 25, 75));
    }

    /// <summary>
    /// Melee only sets Shoot_c. Other weapons set Shoot_b, which FixedUpdate clears after 0.3 s,
    /// move the muzzle effect, align the weapon, and then reuse pooled bullets or create new ones.
    /// </summary>
    [PunRPC]
    public void ShootRPC(object [] i){
        if ((int)i[0] == 8)
        {
            ani.SetBool("Shoot_c", true);
            return;
        }
        ani.SetBool("Shoot_b",true);
        GameObject Bullet_=null;
		Vector3 shootpoint = (shotpoint.position+transform.forward)*shotpoint.transform.localScale.x;
        PP.position = shootpoint;
        if ((int)i[0] != Weapon)
        {
            WeaponSetting((int)i[0]);
        }
        // Weapon 3 fires six bullets, passing each its index a from 0 to 5.
        if((int)i[0]==3){
            for(int a =0;a<6;a++){
                // The check repeats per bullet, and each reused bullet leaves BG. With 7 spares,
                // bullet 0 takes child 0 and bullet 1 takes child 1 of the 6 left; then only 5
                // remain, so the last four are instantiated.
                if(BG.childCount>=6){
                    Bullet_ = BG.GetChild(a).gameObject;
					// Owner-sent shots carry a position and rotation; automatic fire from
					// FixedUpdate sends two entries, so those bullets use the local shootpoint.
					if(i.Length>2){
						Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],(Vector3)i[2],(Quaternion)i[3],a,string.Empty,transform.localScale.x);
						
					}
					else{
						Bullet_.transform.rotation = transform.rotation;
						Bullet_.transform.position = shootpoint;
						Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],a,string.Empty,transform.localScale.x);
					}
                    Bullet_.transform.parent = BS;
				}else{
					Bullet_ = Instantiate(Resources.Load("Bullet") as GameObject,shootpoint, transform.rotation) as GameObject;
					if(i.Length>2){

						Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],(Vector3)i[2],(Quaternion)i[3],a,string.Empty,transform.localScale.x);
					}
					else{
						
						Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],a,string.Empty,transform.localScale.x);
					}
					Bullet_.transform.parent = BS;
				}
            }
        }else{
            if(BG.childCount>0){
                Bullet_ = BG.GetChild(0).gameObject;
				if(i.Length>2){
					Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],(Vector3)i[2],(Quaternion)i[3],0,string.Empty,transform.localScale.x);

				}
				else{
					Bullet_.transform.rotation = transform.rotation;
					Bullet_.transform.position = shootpoint;
					Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],0,string.Empty,transform.localScale.x);
				}
                Bullet_.transform.parent = BS;
            }else{
                Bullet_ = Instantiate(Resources.Load("Bullet") as GameObject,shootpoint, transform.rotation) as GameObject;
				if(i.Length>2){
					Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],(Vector3)i[2],(Quaternion)i[3],0,string.Empty,transform.localScale.x);
				}
				else{
					Bullet_.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],0,string.Empty,transform.localScale.x);
				}
                Bullet_.transform.parent = BS;
            }
        }
        PS.Play();
	}

    /// <summary>
    /// Runs on every copy. A score box gives experience only to the owner, but every copy moves the
    /// box to y = -10 under GM.scorelistg.
    /// </summary>
    public void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("ScoreBox"))
        {
            if (pv.isMine)
            {
                GM.addExp(coll.GetComponent<ScoreBox>().Score);
                SoundManager.SM.PlayAudio(SoundManager.SM.GetPoint, 1);
            }
            coll.transform.position = new Vector3(0, -10, 0);
            coll.transform.parent = GM.scorelistg;

        }else if (coll.tag.Equals("Explosion")){
            Explosion e = coll.GetComponent<Explosion>();
            if (pv.isMine)
            {
                if (Alive)
                {
                    GM.HPHitm(e.Power);
                    hptime = 12;
                    if (HP <= 0)
                    {
                        // Finds the killer's name by matching instantiation data index 0 with the
                        // explosion owner; if no player matches, dead is never called.
                        for (int i = 0; i < GM.PM.childCount; ++i)
                        {
                            PhotonView p = GM.PM.GetChild(i).GetComponent<PhotonView>();
                            if ((int)p.instantiationData[0] == e.Owner)
                            {
                                dead(e.Owner, (string)p.instantiationData[1]);
                            }
                        }
                    }
                }
            }
        }
        else if (coll.tag.Equals("Sword"))
        {
            Sword s = coll.GetComponent<Sword>();
            if (pv.isMine)
            {
                // A sword never damages its own wielder.
                if (s.PC.PID != PID)
                {
                    if (Alive)
                    {
                        GM.HPHitm(s.Power);
                        hptime = 12;
                        if (HP <= 0)
                        {
                            for (int i = 0; i < GM.PM.childCount; ++i)
                            {
                                PhotonView p = GM.PM.GetChild(i).GetComponent<PhotonView>();
                                if ((int)p.instantiationData[0] == s.PC.PID)
                                {
                                    dead(s.PC.PID, (string)p.instantiationData[1]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void AnimatorControl()
    {
        
    }

    /// <summary>
    /// Death with no killer: no kill RPC is sent, and the player's score is reset.
    /// </summary>
    public void mydead()
    {
        ani.SetBool("Death_b", true);
            Alive = false;
            PhotonNetwork.player.SetScore(0);
            AS.clip = SoundManager.SM.Dead;
            AS.Play();
    }

    /// <summary>
    /// The Alive guard limits death reporting to once. The payload is victim ID, killer ID, victim
    /// name, killer name, position and reward.
    /// </summary>
    public void dead(int owner,string name)
    {
        
        if (Alive)
        {
            GM.ADCount++;
            AS.clip = SoundManager.SM.Dead;
            AS.Play();
            object[] i = new object[6];
            i[0] = PhotonNetwork.player.ID;
            i[1] = owner;
            i[2] = PhotonNetwork.playerName;
            i[3] = name;
            i[4] = transform.position;
            // Reward is round((Level - 1) * Level / 2 * 40) + 50: Level 1 gives 50, Level 3 gives
            // 170, Level 5 gives 450.
            i[5] = Mathf.RoundToInt((GM.Level - 1) * GM.Level / 2.0f * 40) + 50;
            Alive = false;
            pv.RPC("kill", PhotonTargets.All, i);
            PhotonNetwork.player.SetScore(0);
        }
    }

    /// <summary>
    /// Every copy plays the death, clears the score and retags the avatar "none". The victim's
    /// client shows who killed it, and the killer's client shows the streak, asks the master client
    /// for gold and adds experience.
    /// </summary>
    [PunRPC]
    public void kill(object[] o){
        ani.SetBool("Death_b", true);
        Alive = false;
        score = 0;
        
        transform.tag = "none";
        Debug.Log(o);
        if(GM.MyID == (int)o[0]){

            GM.AlretText.GetComponent<AlertText>().setText("Killed By " + (string)o[3],2,3f);
            // Killer ID -1 means an AI killer, found by name under GM.AM and credited with the
            // reward through its scoreup RPC.
            if ((int)o[1] == -1)
            {
                Ai ai = GM.AM.FindChild((string)o[3]).GetComponent<Ai>();
                ai.pv.RPC("scoreup", PhotonTargets.All, (int)o[5]);

            }

        }else if(GM.MyID == (int)o[1]){
            GM.setKilltime();
            GM.setKillcount();
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            sb.Append("\n");
            // Six or more kills in the streak show "Crazy Kill!", 5 to 2 show their own label, and
            // a single kill adds only the newline.
            if (GM.killcount >= 6)
            {
                sb.Append("Crazy Kill!");
            }else if (GM.killcount == 5)
            {
                sb.Append("Penta  Kill!");
            }else if (GM.killcount == 4)
            {
                sb.Append("Quadra  Kill!");
            }else if (GM.killcount == 3)
            {
                sb.Append("Triple Kill!");
            }else if (GM.killcount == 2)
            {
                sb.Append("Double Kill!");
            }
            
            sb1.Append("You Killed ");
            sb1.Append((string)o[2]);
            sb1.Append(sb.ToString());
            GM.AlretText.GetComponent<AlertText>().setText(sb1.ToString(), 1, 3f);
            GetComponent<PhotonView>().RPC("GoldGenerator", PhotonTargets.MasterClient, transform.position);
            // The reward is normally an int; if the cast fails, it is read as a float and
            // truncated.
            try
            {
                GM.addExp((int)o[5]);
            }
            catch(System.Exception e ){
                int i =(int) (float) o[5];
                GM.addExp(i);
            }
        }
    }

    /// <summary>
    /// Runs only on the master client, creating a scene-owned Gold object at the kill position with
    /// y set to 1.
    /// </summary>
    [PunRPC]
    public void GoldGenerator(Vector3 o)
    {
        PhotonNetwork.InstantiateSceneObject("Gold", new Vector3(o.x, 1, o.z), Quaternion.identity, 0, null);
    }
}
