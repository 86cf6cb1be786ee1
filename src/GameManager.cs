/*
 * Per-scene manager reached through the static GM. Start hooks the ad callbacks, fills the bot
 * names and starts two loops that schedule themselves again. setMaster lets the master client top
 * up pickups and bots, and every client keeps a pool of score boxes. updateRank rebuilds the
 * leaderboard text every 3 seconds. addExp, LevelUp and the HP methods update the local player's
 * level, experience, health and UI. Each of those values has a shadow field kept at a fixed
 * offset, and addExp and HPHitm call bugdead when the two no longer agree.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine.UI;

  public class GameManager : MonoBehaviour {
  /// <summary>
  /// Assigned in Start, so it is null before then.
  /// </summary>
  public static GameManager GM;
  public Player_Controller PC;
  public int MyID; //내아이디
  public GameObject Bulletobj; //총알 프리팹
  public GameObject Grenadeobj;//수류탄 프리팹
  public int Exp;//내경험치
  public int Score;
  public Slider Exp_Gauge;//경험치게이지
  public Text Exp_Level;//경험치 레벨
  public Text Score_Text;
  public Text AmmoText;
  public Text RankList;
  public Text AlretText;

  public Slider HP_Gauge;
  public Text HPText;
  public Text GoldText;

  public Transform Medi;//메디킷
  public Transform Gold;//골드
  public Transform Item;
  public Transform Grenade;
  public Transform Ammo;

  public Transform AI;//비어있는 AI폴더

  public WeaponSelect WS;

  public Transform PM;
  public Transform AM;

  Transform scorelist;
  public Transform scorelistg;

  public int Level = 1;//레벨
  /// <summary>
  /// Shadow of Level, kept equal to Level + 1265.
  /// </summary>
  int Levelb = 1266;

  public int NeedExp = 50;//레벨업 필요한 경험치
  /// <summary>
  /// Shadow of Exp, kept equal to Exp + 1268.
  /// </summary>
  int Expb = 1268;
  /// <summary>
  /// Shadow of PC.HP, kept equal to HP + 1168.
  /// </summary>
  int hp = 1168;
  /// <summary>
  /// Experience needed per level: NeedExp = Level * 50.
  /// </summary>
  int Levelbx = 50;
  public static int Weapon_Handgun = 1;

  /// <summary>
  /// 68 bot names; setMaster picks from these.
  /// </summary>
  string[] ainame = new string[68];

  /// <summary>
  /// Target count of players plus bots that setMaster fills toward.
  /// </summary>
  public int aiai = 9;

  //죽었을 때 보여주는거
  //킬타임
  public float killtime;
  //킬카운트 - 내가 이정도 킬죽였다
  public int killcount;

  public int ADCount;

  public int myGold;

  void Start() {

    GM = this;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    Application.targetFrameRate = 45;
    scorelist = GameObject.Find("Scorelist").transform;
    scorelistg = GameObject.Find("Scorelist_G").transform;
    GoogleMobileAd.Init();
    GoogleMobileAd.OnInterstitialLoaded += GoogleMobileAd_OnInterstitialLoaded;
    GoogleMobileAd.OnInterstitialClosed += GoogleMobileAd_OnInterstitialClosed;
    GoogleAnalytics.StartTracking();
    ainame[0] = "Jez";
    ainame[1] = "asdasd";
    ainame[2] = "TORRRRR";
    ainame[3] = "g";
    ainame[4] = "kkk";
    ainame[5] = "oh";
    ainame[6] = "Mike";
    ainame[7] = "shark";
    ainame[8] = "SOSOS";
    ainame[9] = "spainM";
    ainame[10] = "TAIWAN";
    ainame[11] = "tt";
    ainame[12] = "2315";
    ainame[13] = "ArenaCloser";
    ainame[14] = "song";
    ainame[15] = "jedi";
    ainame[16] = "ddd";
    ainame[17] = "Recca";
    ainame[18] = "good";
    ainame[19] = "PlzKillMe";
    ainame[20] = "Adam";
    ainame[21] = "RX93";
    ainame[22] = "ㅋㅋ";
    ainame[23] = "킬러";
    ainame[24] = "Stable";
    ainame[25] = "P.Z.T";
    ainame[26] = "홍길동";
    ainame[27] = "스트라이커";
    ainame[28] = "Killer";
    ainame[29] = "ㅜ.ㅜ";
    ainame[67] = "ㅡㅡ";
    ainame[30] = "My";
    ainame[31] = "Baby";
    ainame[32] = "fewrga";
    ainame[33] = "만두";
    ainame[34] = "wwwwwww";
    ainame[35] = "K I L L";
    ainame[36] = "P.....";
    ainame[37] = "Maker";
    ainame[38] = "Lelor";
    ainame[39] = ":)";
    ainame[40] = "lol";
    ainame[41] = "foxman";
    ainame[42] = "totos";
    ainame[43] = "99281982";
    ainame[44] = "omainK";
    ainame[45] = "1.34";
    ainame[46] = "니코니코니";
    ainame[47] = "안녕하세요";
    ainame[48] = "초보";
    ainame[49] = "bin";
    ainame[50] = "RWWWQQ";
    ainame[51] = "ToonCha";
    ainame[52] = "????";
    ainame[53] = "Nihao";
    ainame[54] = "socool";
    ainame[55] = "coooooool";
    ainame[56] = "Market";
    ainame[57] = "6.6";
    ainame[58] = "weapon";
    ainame[59] = "Dont Touch";
    ainame[60] = "V";
    ainame[61] = "DDT";
    ainame[62] = "Soccer";
    ainame[63] = "8";
    ainame[64] = ".";
    ainame[65] = "Rollor";
    ainame[66] = "zzzzz";

    if (Application.platform == RuntimePlatform.WindowsEditor) {
      aiai = 13;
    }
    
    PM = GameObject.Find("PlayerManager").transform;
    AM = GameObject.Find("AIManager").transform;
    // Both loops start here and then keep rescheduling themselves.
    Invoke("updateRank", 3f);
    Invoke("setMaster", 1f);
  }

  private void GoogleMobileAd_OnInterstitialLoaded() {
    ServerManager.SM.ad = true;
  }

  private void GoogleMobileAd_OnInterstitialClosed() {
    ServerManager.SM.ad = false;
  }

  public void selfdead() {
    PC.mydead();
  }


  public void setKilltime() {
    killtime = 10;
  }

  public void setKillcount() {
    killcount++;
  }

  public int getKillcount() {
    return killcount;
  }

  public void bugdead(int type) {
    // The type argument is not used; every check shows the same message and kills the player.
    AlretText.GetComponent<AlertText>().setText("Checked Hacking \nYou Dead", 2, 5f);
    PC.mydead();
  }

  public void Reset() {
    // The shadows are reset in step: 1266 = 1 + 1265, 1268 = 0 + 1268, and 1178 = 10 + 1168 for
    // the HP of 10 shown below.
    Level = 1;
    Levelb = 1266;

    NeedExp = 50;//레벨업 필요한 경험치
    hp = 1178;
    Exp = 0;//
    Expb = 1268;
    Score = 0;

    Exp_Level.text = "LV.1";
    Score_Text.text = 0 + (string.Empty);
    Exp_Gauge.value = 0;
    HP_Gauge.value = 1;
    HPText.text = "HP 10 / 10";
    WS.OnClicked(1);
    killcount = 0;
    killtime = 0;
  }

  /// <summary>
  /// Keeps Levelb in step with Level and leaves Exp and Expb alone; l=3 gives Levelb 1268 and
  /// NeedExp 150.
  /// </summary>
  public void setLevel(int l) {
    Level = l;
    Levelb = l + 1265;
    NeedExp = l * Levelbx;
    Exp_Level.text = "LV." + l;
  }

  public void setMaster() {
    try {
      if (PhotonNetwork.isMasterClient) {
        // On each pass a pickup category gets at most one new object while below its cap (7, 1,
        // 12, 9, 9). Spawns land in x [-250, 200] and z [-13, 190].
        if (Medi.childCount < 7) {
          PhotonNetwork.InstantiateSceneObject("MediKit",
          new Vector3(UnityEngine.Random.Range(-250f, 200f), 1.5f, UnityEngine.Random.Range(-13f, 190f)),
          Quaternion.identity, 0, null);
        }
        if (Gold.childCount < 1) {
          PhotonNetwork.InstantiateSceneObject("Gold",
          new Vector3(UnityEngine.Random.Range(-250f, 200f), 2f, UnityEngine.Random.Range(-13f, 190f)),
          Quaternion.identity, 0, null);
        }
        if (Item.childCount < 12) {
          PhotonNetwork.InstantiateSceneObject("Speed",
          new Vector3(UnityEngine.Random.Range(-250f, 200f), 2f, UnityEngine.Random.Range(-13f, 190f)),
          Quaternion.identity, 0, null);
        }
        if (Grenade.childCount < 9) {
          PhotonNetwork.InstantiateSceneObject("GItem",
          new Vector3(UnityEngine.Random.Range(-250f, 200f), 2f, UnityEngine.Random.Range(-13f, 190f)),
          Quaternion.identity, 0, null);
        }
        if (Ammo.childCount < 9) {
          // The integer Range excludes 10, so 0 to 5 (6 out of 10) spawn 9ammo and 6 to 9 spawn
          // 10ammo.
          if (UnityEngine.Random.Range(0, 10) <= 5) {
            PhotonNetwork.InstantiateSceneObject("9ammo",
            new Vector3(UnityEngine.Random.Range(-250f, 200f), 2f, UnityEngine.Random.Range(-13f, 190f)),
            Quaternion.identity, 0, null);
          }
          else {
            PhotonNetwork.InstantiateSceneObject("10ammo",
            new Vector3(UnityEngine.Random.Range(-250f, 200f), 2f, UnityEngine.Random.Range(-13f, 190f)),
            Quaternion.identity, 0, null);
          }
        }
        int players = PM.childCount;
        // With aiai 9 and 3 players, bots are added until 6 exist. Range(0,11) gives 0 to 10, so 3
        // in 11 bots get "A" plus a number; parameter[1] is 1 to 3.
        if (AI.childCount < aiai - players) {
          object[] parameter = new object[2];
          if (UnityEngine.Random.Range(0, 11) <= 2) {
            parameter[0] = "A" + UnityEngine.Random.Range(1000, 9999);
          }
          else {
            parameter[0] = ainame[UnityEngine.Random.Range(0, ainame.Length)];
          }
          parameter[1] = UnityEngine.Random.Range(1, 4);
          PhotonNetwork.InstantiateSceneObject("Player_AI",
          new Vector3(UnityEngine.Random.Range(-250f, 200f), 0f, UnityEngine.Random.Range(-13f, 190f)),
          Quaternion.identity, 0, parameter);
        }
      }

      // Runs on every client: boxes parked under scorelistg are reused before new ones are
      // instantiated, each with a score of 9 to 20, up to 250 boxes.
      if (scorelist.transform.childCount < 250) {
        if (scorelistg.childCount > 0) {
          GameObject box = scorelistg.GetChild(0).gameObject;
          box.transform.position = new Vector3(UnityEngine.Random.Range(-270f, 220f),
            0.7f, UnityEngine.Random.Range(-33f, 210f));
          box.GetComponent<ScoreBox>().setScore(UnityEngine.Random.Range(9, 21));
          box.transform.parent = scorelist;
        }
        else {
          GameObject item = Instantiate(Resources.Load("ScoreBox") as GameObject, new Vector3(UnityEngine.Random.Range(-270f, 220f),
            0.7f, UnityEngine.Random.Range(-33f, 210f)),
           Quaternion.identity) as GameObject;
          item.transform.parent = scorelist;
          item.GetComponent<ScoreBox>().setScore(UnityEngine.Random.Range(9, 21));
        }
      }
    }
    catch (System.Exception) {
    }

    // The catch above ensures this reschedule is reached: 0.1 s passes while under 200 boxes,
    // otherwise 1 s.
    if (scorelist.transform.childCount < 200) {
      Invoke("setMaster", 0.1f);
    }
    else {
      Invoke("setMaster", 1f);
    }
  }


  public void addExp(int exp) {
    // Each failed check calls bugdead, so more than one can fire in a single call; MaxHP may not
    // exceed Level + 9 (10 at level 1).
    if (Level + 1265 != Levelb && PC.Alive) {
      bugdead(1);
    }
    if (Expb != Exp + 1268 && PC.Alive) {
      bugdead(2);
    }
    if (PC.MaxHP > Level + 9 && PC.Alive ) {
      bugdead(3);
    }
    Exp += exp;
    Expb += exp;
    Score += exp;
    Score_Text.text = Score.ToString();
    PC._scoreup();
    if (Exp >= NeedExp) {
      LevelUp();
    }
    setGauge();
  }

  /// <summary>
  /// Adds experience without checks, level-up or _scoreup, so Exp can exceed NeedExp until the next
  /// addExp.
  /// </summary>
  public void addExpd(int exp) {
    Exp += exp;
    Expb += exp;
    Score += exp;
    Score_Text.text = Score.ToString();
    setGauge();
  }

  void updateRank() {
    // Keys are "name (score)", so entries with the same name and score collapse into one.
    var dic = new Dictionary<string, int>();
    StringBuilder result = new StringBuilder();
    if (PM == null) {
      // Returning here ends the 3-second loop.
      return;
    }
    for (int i = 0; i < PM.childCount; i++) {
      Player_Controller PC = PM.GetChild(i).GetComponent<Player_Controller>();
      StringBuilder m = new StringBuilder();
      m.Append(PC.name);m.Append(" (");m.Append(PC.score);m.Append(")");
      dic[m.ToString()] = PC.score;
    }

    for (int i = 0; i < AM.childCount; i++) {
      Ai AI = AM.GetChild(i).GetComponent<Ai>();
      StringBuilder m = new StringBuilder();
      m.Append(AI.Name); m.Append(" ("); m.Append(AI.score); m.Append(")");
      dic[m.ToString()] = AI.score;
    }

    var ranked = dic.OrderByDescending(n => n.Value);

    for (int i = 0; i < ranked.Count(); i++) {
      StringBuilder m = new StringBuilder();
      m.Append("#");m.Append(i+1);m.Append(". ");
      m.Append(ranked.ElementAt(i).Key);m.Append("\n");
      result.Append(m.ToString());
      // The check runs after appending, so the list holds at most 11 lines (indices 0 to 10).
      if (i >= 10) {
        break;
      }
    }
    
    RankList.text = result.ToString();

    Invoke("updateRank", 3f);
  }

  /// <summary>
  /// getGold displays the saved PlayerPrefs value, not myGold.
  /// </summary>
  public void setGold(int gold) {
    myGold = gold;
    PlayerPrefs.SetInt("Gold", gold);
    getGold();
  }

  public void getGold() {
    GoldText.text = PlayerPrefs.GetInt("Gold",0).ToString();
  }

  /// <summary>
  /// Spends NeedExp and recurses while surplus remains. Starting at level 1 with 1500 Exp, the
  /// spend runs 50, 100, …, 350 and stops at level 8 with 100 left over, since 400 is needed.
  /// </summary>
  void LevelUp() {
    Level = Level + 1;
    Levelb += 1;
    PC.MaxHP += 1;
    HPHitp(1);
    Exp = Exp - NeedExp;
    Expb = Expb - NeedExp;
    NeedExp = Level * Levelbx;
    StringBuilder m = new StringBuilder();
    m.Append("LV."); m.Append(Level);
    Exp_Level.text = m.ToString();

    if (PC.pv.isMine) {
      float vogan = 0;
      // Growth is 0.03 per level up to 20, 0.02 up to 40 and 0.01 after that. Level 10 gives scale
      // 1.3 and level 30 gives 1.8. The 2.5 cap applies only to the speed value, after the scale
      // has been set.
      if (Level < 20) {
        vogan = Level * 0.03f;
      }
      else if (Level < 40) {
        vogan = 0.03f * 20 + (Level - 20) * 0.02f;
      }
      else {
        vogan = 0.03f * 20 + 0.02f * 20 + (Level - 40) * 0.01f;
      }
      PC.transform.localScale = new Vector3(1f + vogan, 1f + vogan, 1f + vogan);

      if (vogan > 2.5f) {
        vogan = 2.5f;
      }
      PC.Speed_Vogan2 = vogan * 1.5f;
    }
    
    if (Exp >= NeedExp) {
      LevelUp();
    }
    else {
      // The sound plays once, at the final level of a chain.
      SoundManager.SM.PlayAudio(SoundManager.SM.Levelup, 1f);
    }
  }

  public void HPHitp(int h) {
    PC.HP += h;
    hp += h;
    if (PC.HP > PC.MaxHP) {
      PC.HP = PC.MaxHP;
      // Clamping resets the shadow too, so it stays equal to HP + 1168.
      hp = PC.MaxHP + 1168;
    }
    // The casts avoid integer division: HP 5 of 10 gives 0.5 here and 0.5 on the gauge.
    PC.Speed_Vogan3 = 1f-((float)PC.HP / (float)PC.MaxHP);
    HP_Gauge.value = (float)PC.HP / (float)PC.MaxHP;
    StringBuilder m = new StringBuilder();
    m.Append("HP "); m.Append(PC.HP); m.Append(" / "); m.Append(PC.MaxHP);
    HPText.text = m.ToString();
  }

  public void HPHitm(int h) {
    PC.HP -= h;
    hp -= h;
    PC.Speed_Vogan3 = 1f - ((float)PC.HP / (float)PC.MaxHP);
    if (Level + 1265 != Levelb && PC.Alive) {
      bugdead(1);
    }
    if (Expb != Exp + 1268 && PC.Alive) {
      bugdead(2);
    }
    if (PC.MaxHP > Level + 9 && PC.Alive) {
      bugdead(3);
    }
    // The clamp to 0 comes after this check.
    if (PC.HP + 1168 != hp) {
      bugdead(5);
    }
    if (PC.HP < 0) {
      PC.HP = 0;
    }
    HP_Gauge.value = (float)PC.HP / (float)PC.MaxHP;
    StringBuilder m = new StringBuilder();
    m.Append("HP "); m.Append(PC.HP); m.Append(" / "); m.Append(PC.MaxHP);
    HPText.text = m.ToString();
  }

  void setGauge() {
    // Exp 25 with NeedExp 50 gives 0.5.
    Exp_Gauge.value = (float)Exp / (float)NeedExp;
  }
}
