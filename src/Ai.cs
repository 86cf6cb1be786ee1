/*
 * Runs a Photon-networked AI character. Start reads its name and weapon from the instantiation
 * data. On the master client only, FixedUpdate wanders, chases a target found by OnTriggerEnter,
 * and fires through the ShootRPCAI RPC, which every client runs to spawn pooled bullets. Damage
 * comes in through shot, which on the first lethal hit broadcasts kill; kill plays the death
 * animation, and the killer's client shows an alert and gains exp. scoreup adds exp and levels the
 * character, scaling its model; death, or 120 seconds without scoring, makes the master destroy
 * the object after a delay.
 */
using UnityEngine;

public class Ai : MonoBehaviour {
	public Transform target;
	private Animator ani;
	private NavMeshAgent nma;
	public PhotonView pv;
	public Transform shotpoint;
	public Transform BG;
	public Transform BS;
	private float st;
	private bool reload;
	private Vector3 ran;
	/// <summary>
	/// Random destinations are picked within plus or minus this many units on x and z, at y 0.
	/// </summary>
	private float wanderRange = 50;
	private float wanderTime;
	/// <summary>
	/// Seconds since the last scoreup. FixedUpdate marks the AI dead once this passes 120.
	/// </summary>
	public float bb3;
	/// <summary>
	/// Shots fired since the last reload. Starting at 6 makes the first magazine shorter.
	/// </summary>
	int Shoot_Count=6;
	public TextMesh NamePan;
	[HideInInspector] public GameManager GM;
	public bool Alive=true;
	public string Name="Jessi";

	public int Weapon=1;
	private float Wepon_Rapid=0.5f;
	private int Wepon_Reload=8;
	private float Wepon_Reload_time=2.5f;
	private float targetTime=10.0f;
	private int Level=1;
	private int NeedExp=50;
	private Transform PP;
	private ParticleSystem PS;
	
	public int HP=10;
	public int MAXHP=10;
	public int  score;
	

	public GameObject[] HandWeapon=new GameObject[4];
	private Vector3 latestCorrectPos;
	private Vector3 onUpdatePos;
	private float fraction;
	private int exp;
	
	void Start () {

		nma=GetComponent<NavMeshAgent>();
		ani=GetComponent<Animator>();
		pv=GetComponent<PhotonView>();
		GM=GameObject.Find("GameManager").GetComponent<GameManager>();
		ani.SetInteger("WeaponType_int",1);
		BG=GameObject.Find("Bullet_Gabage").transform;
		BS=GameObject.Find("Bullets").transform;
		// instantiationData[0] must be a string and [1] an int weapon from 1 to 4. Any other
		// weapon value leaves the default stats and hand models as they are.
		Name=(string)pv.instantiationData[0];
		this.name=Name;
		NamePan.text=Name;
		PP=this.transform.FindChild("Shoot_eff");
		PS=PP.GetComponent<ParticleSystem>();
		ran=new Vector3(this.transform.position.x+Random.Range(-wanderRange,wanderRange),0,this.transform.position.z+Random.Range(-wanderRange,wanderRange));
		WeaponSetting((int)pv.instantiationData[1]);
		// The random radius from 35 to 65 sets how far away OnTriggerEnter can pick up a target.
		GetComponent<SphereCollider>().radius=Random.Range(35f,65f);
		ani.SetFloat("Speed_f",1);
	}
	/// <summary>
	/// Needs all four HandWeapon entries. Only entry j stays active, and it becomes the muzzle.
	/// </summary>
	void WeaponChange(int j){
		for(int i=0;i<4;i++){
			if(i==j){
				HandWeapon[i].SetActive(true);
				shotpoint=HandWeapon[i].transform;
			}else{
				HandWeapon[i].SetActive(false);
			}
		
		}
		
	}
	
	/// <summary>
	/// Weapon n uses HandWeapon[n-1]. Rapid is the seconds between shots, Reload the shot count
	/// before reloading, and Reload_time the reload length in seconds.
	/// </summary>
	void WeaponSetting(int weapon){
		if(weapon==1)
		{
			WeaponChange(0);
			this.Weapon=1;
			this.Wepon_Rapid=0.8f;
			this.Wepon_Reload=8;
			this.Wepon_Reload_time=2.5f;
			
		}else if(weapon==2)
		{
			WeaponChange(1);
			this.Weapon=2;
			this.Wepon_Rapid=0.4f;
			this.Wepon_Reload=15;
			this.Wepon_Reload_time=3;
		}else if(weapon==3)
		{
			WeaponChange(2);
			this.Weapon=3;
			this.Wepon_Rapid=1.3f;
			this.Wepon_Reload=3;
			this.Wepon_Reload_time=2;
		}else if(weapon==4)
		{
			WeaponChange(3);
			this.Weapon=4;
			this.Wepon_Rapid=0.5f;
			this.Wepon_Reload=24;
			this.Wepon_Reload_time=3;
			
		}
	}

	void hpup(){
		HP+=1;
		if(HP>MAXHP){
			HP=MAXHP;
		}
	}
	[PunRPC]
	public void scoreup(int s){
		score+=s;
		exp+=s;
		this.bb3=0;
		if(exp>=this.NeedExp){
			levelup();
		}
		
	}
	/// <summary>
	/// Example: Level 1 with exp 170 becomes Level 2 with exp 120 and NeedExp 100, then recurses to
	/// Level 3 with exp 20 and NeedExp 150. Scale grows 0.03 per level up to 20, then 0.02, then
	/// 0.01, so Level 25 gives 1.7.
	/// </summary>
	void levelup(){

		Level++;
		HP++;
		MAXHP++;
		exp=exp-NeedExp;
		NeedExp=Level*50;
		float vogan=0;
		if(Level<20){
			vogan=Level*0.03f;
		}else if(Level<40)
		{
			
			vogan=0.03f*20+(Level-20)*0.02f;
		}else
		{
			vogan=0.03f*20+0.02f*20+(Level-40)*0.01f;
		}
		
		this.transform.localScale=new Vector3(1+vogan,1+vogan,1+vogan);
		if(exp>=NeedExp){
			levelup();
		}
	}
	
	[PunRPC]
	public void ShootRPCAI(object[] i){
		
		GameObject g = null;
		// Bullets spawn one model-scale unit ahead of the muzzle, so they clear larger levelled
		// models.
		Vector3 v3=shotpoint.position+this.transform.forward*this.transform.localScale.x;
		if((int)i[0]!=Weapon){
			WeaponSetting((int)i[0]);
		}
		if((int)i[0]==3)
		{

			
			// Weapon 3 fires six bullets, numbered 0 to 5.
			for(int j=0;j<6;j++){
				if(BG.childCount>=6){
					g=BG.GetChild(j).gameObject;
					g.transform.rotation=this.transform.rotation;
					g.transform.position=v3;
					g.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],j,Name);
				}else
				{
					g=Instantiate(Resources.Load("Bullet") as GameObject,v3,this.transform.rotation) as GameObject;
					g.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],j,Name);
				}
				g.transform.parent=BS;
				
			}
		}else{

			if(BG.childCount>0){
				g=BG.GetChild(0).gameObject;
				g.transform.rotation=this.transform.rotation;
				g.transform.position=v3;
				g.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],0,Name);
			}else
			{
				g=Instantiate(Resources.Load("Bullet") as GameObject,v3,this.transform.rotation) as GameObject;
				g.GetComponent<Bullet>().SetBullet((int)i[0],BG,(int)i[1],0,Name);
			}

		}
		g.transform.parent=BS;
		
		PP.position=v3;
		PS.Play();
	}

	[PunRPC]
	public void shot(object[] i){
		this.HP-=(int)i[0];
		if(this.HP<=0&&Alive)
		{
			Alive=false;
			this.pv.RPC("kill", PhotonTargets.All,(int)i[1]);
		}
	}
	[PunRPC]
	public void kill(int ow){
		ani.SetBool("Death_b",true);
		Alive=false;
		// Only the killer's client reacts. For example, killcount 3 shows "You Killed Jessi"
		// followed by a new line and "Triple Kill!", and score 10 awards 50 + 8 = 58 exp.
		if(GM.MyID==ow){
			GM.setKilltime();
			GM.setKillcount();
			var sb=new System.Text.StringBuilder();
			var sb2=new System.Text.StringBuilder();
			
			sb.Append("\n");
			if(GM.killcount>=6)
			{
				sb.Append("Crazy Kill!");
			}else if(GM.killcount==5)
			{
				sb.Append("Penta  Kill!");
			}else if(GM.killcount==4)
			{
				sb.Append("Quadra  Kill!");
			}else if(GM.killcount==3)
			{
				sb.Append("Triple Kill!");
			}else if(GM.killcount==2)
			{
				sb.Append("Double Kill!");
			}

			sb2.Append("You Killed ");
			
			sb2.Append(Name);
			sb2.Append(sb.ToString());
			
			GM.AlretText.GetComponent<AlertText>().setText(sb2.ToString(),1,3);
			GM.addExp(50+(int)(score*0.8));
		} 
	}

	void FixedUpdate () {
		// Runs on every client before the master check, so all copies end up under AIManager.
		if(this.transform.parent==null){
			this.transform.parent=GameObject.Find("AIManager").transform;
		}
		if(!PhotonNetwork.isMasterClient)
		{
			return;
		}
		bb3+=Time.fixedDeltaTime;
		if(bb3>120){
			this.Alive=false;
			this.bb3=0;
		}
		try{
			// st is one timer shared by regeneration, the death delay, reloading and fire rate.
			// Each shot resets it, so regeneration happens only after 6 seconds without firing.
			st+=Time.fixedDeltaTime;
			if(st>6)
			{
				hpup();
				st=0;
			}
			if(!Alive)
			{
				// Once dead, the object is destroyed after st passes 3 seconds, and it stops
				// moving.
				if(st>3){
					st=0;  
					if(PhotonNetwork.isMasterClient){
						PhotonNetwork.Destroy(this.gameObject);
					}
				}
				nma.speed=0;
				return;
			}
			
			if(target!=null){
				targetTime-=Time.deltaTime;
				if(targetTime<=0){
					target=null;
					return;
					
				}
				// The AI chases when it is more than 5 units away, not reloading and its wander
				// pause is over. Otherwise it strafes toward ran, picking a new point and a 0.5 to
				// 3 second pause once within 2 units.
				if(Vector3.Distance(target.transform.position,this.transform.position)>5&&!reload&&wanderTime<=0){
					ran=new Vector3(this.transform.position.x+Random.Range(-wanderRange,wanderRange),0,this.transform.position.z+Random.Range(-wanderRange,wanderRange));
					nma.SetDestination(target.position);
				}else{
					wanderTime-=Time.fixedDeltaTime;
					
					if(Vector3.Distance(ran,this.transform.position)<2){
						ran=new Vector3(this.transform.position.x+Random.Range(-wanderRange,wanderRange),0,this.transform.position.z+Random.Range(-wanderRange,wanderRange));
						wanderTime=Random.Range(0.5f,3.0f);
					}
					nma.SetDestination(ran);
				}
				if(reload){
					if(st>Wepon_Reload_time){
						Shoot_Count=0;
						reload=false;
					}
				}else
				{
					// With the values used after a reload, weapon 1 fires 9 shots, 0.8 seconds
					// apart, before Shoot_Count passes 8 and it reloads.
					if(st>Wepon_Rapid)
					{
						st=0;
						Shoot_Count++;
						ani.SetBool("Shoot_b",true);
						
						object[] o=new object[2];
						o[0]=Weapon;
						// -1 is passed as i[1] for shots fired by the AI.
						o[1]=-1;
						this.pv.RPC("ShootRPCAI",PhotonTargets.All,o);
						if(Shoot_Count>Wepon_Reload){
							reload=true;
						}
					}
				}
			}
			else{
				wanderTime-=Time.fixedDeltaTime;
				if(Vector3.Distance(ran,this.transform.position)<2){
					wanderTime=Random.Range(0.5f,3.0f);
					ran=new Vector3(this.transform.position.x+Random.Range(-wanderRange,wanderRange),0,this.transform.position.z+Random.Range(-wanderRange,wanderRange));
				}
				if(wanderTime<0)
				{
					ran=new Vector3(this.transform.position.x+Random.Range(-wanderRange,wanderRange),0,this.transform.position.z+Random.Range(-wanderRange,wanderRange));
				}
				nma.SetDestination(ran);
			}
		}catch(System.Exception e){
			Debug.Log(e);

		}
	}

	public void OnTriggerEnter(Collider coll){
		
		if(!PhotonNetwork.isMasterClient)
		{
			return;
		}
		
		
		// Only the first Player or AI collider to enter is kept, as the target for 10 to 40
		// seconds.
		if(target==null){
			if(coll.tag.Equals("Player")||coll.tag.Equals("AI")){
				target=coll.transform;
				targetTime=Random.Range(10.0f,40.0f);
				
			}
		}
		
		
	}

}
