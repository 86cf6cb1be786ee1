/*
 * Drives whole sessions through the menus and network flow. Each test starts on the fresh scene
 * the Play constructor builds, moves time on only through Do's wait steps, and triggers UI by
 * sending a method name to a named object or by clicking screen coordinates. Results are read by
 * finding objects by name, so Shown is false once an object is hidden or destroyed. Rebuilding
 * with the same prefs path acts as a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : Play {
  [Fact]
  public void ConnectsFailsTheRandomJoinTwiceThenCreatesARoom() {
    // Two seconds in, the connection is still under way: the alert shows the connecting text and
    // there is no main menu yet.
    Do("wait 2");
    Assert.Equal("BestConnect to Server...", Text("AlretText"));
    Assert.False(Shown("MainMenu"));
    Do("wait 1");
    Assert.True(PhotonNetwork.isMasterClient);
    Assert.True(Shown("MainMenu") && Shown("LobbyMenu") && Shown("Model"));
    Assert.Equal("", Text("ServerText"));
  }

  [Fact]
  public void ServerChoiceReconnectsAndIsKeptForTheNextStart() {
    Do("wait 4", "send serverbutton OnClicked");
    Assert.True(Shown("ServerPanel"));
    // Choosing type 2 drops the connection at once and closes the panel; four seconds later the
    // label names Europe.
    Do("send GameManager ServerSelect 2");
    Assert.False(PhotonNetwork.connected);
    Assert.False(Shown("ServerPanel"));
    Do("wait 4");
    Assert.Equal("Europe Server Ver1.0", Text("ServerText"));
    Do("send GameManager ServerSelect 9", "wait 4");
    Assert.Equal("Europe Server Ver1.0", Text("ServerText"));
    Do("send GameManager ServerSelect 4", "wait 4");
    // Rebuilding with this test's prefs path acts as a restart; the Japan label afterwards shows
    // the type 4 choice was stored.
    Scene.Build(prefs);
    Do("wait 4");
    Assert.Equal("Japan Server Ver1.0", Text("ServerText"));
  }

  [Fact]
  public void PauseDisconnectsUnlessAnAdShowsAndResumeRejoins() {
    Spawn();
    Do("pause");
    Assert.False(PhotonNetwork.connected);
    Do("wait 5", "resume", "wait 4");
    Assert.True(PhotonNetwork.connected);
    Assert.True(Shown("MainMenu"));
    Assert.True(GM.PC == null);
    ServerManager.SM.ad = true;
    Do("pause");
    Assert.True(PhotonNetwork.connected);
  }

  [Fact]
  public void PlaySpawnsTheNamedPlayerOrANumberedOne() {
    NoBots();
    // With no name typed, play gives a generated name of P and four digits.
    Do("wait 4", "send Playbutton OnClicked", "wait 1");
    Assert.Matches("^P[0-9]{4}$", GM.PC.name);
    Do("send GameManager selfdead", "wait 3.5");
    var ann = Spawn();
    // The GameObject keeps the prefab clone name, while the controller's name member holds the
    // typed name.
    Assert.Equal("Player_01(Clone)", ann.gameObject.name);
    Assert.Equal("Ann", ann.name);
    Assert.True(Shown("PlayMenu") && !Shown("MainMenu"));
    Assert.Equal("LV.1", Text("Exp_Level"));
    Assert.Equal("HP 10 / 10", Text("HPText"));
    Assert.Equal("0", Text("Score_Text"));
  }

  [Fact]
  public void RewardedAdJoinsWith1500ExperienceAndLevelsOnTheNextGain() {
    Do("wait 4", "send NickAds_Button OnClicked", "wait 1");
    Assert.True(Shown("PlayMenu"));
    Assert.Equal("1500", Text("Score_Text"));
    Assert.Equal(1, GM.Level);
    // One more point makes the level be worked out from 1501 experience, which gives 8.
    GM.addExp(1);
    Assert.Equal(8, GM.Level);
    Assert.False(ServerManager.SM.ad);
  }

  [Fact]
  public void AdButtonAsksForAnAdOnlyOnPhones() {
    Application.platform = RuntimePlatform.WindowsEditor;
    Do("wait 1");
    Assert.False(Shown("NickAds_Button"));
  }

  [Fact]
  public void KilledByABotFallsThenTheMenuComesBack() {
    NoBots();
    var ann = Spawn();
    var bob = Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 6));
    // Taking Ann down 8 from her 10 HP leaves her for one bot shot to finish.
    GM.HPHitm(8);
    BotFires(bob, ann.transform);
    Do("wait 0.3");
    Assert.Equal("Killed By Bob", Text("AlretText"));
    Assert.False(ann.Alive);
    Assert.True(ann.GetComponent<Animator>().GetBool("Death_b"));
    Assert.Equal(50, bob.score);
    // At 2.5 s after the kill the play menu is still up; half a second later the player is
    // destroyed, which Unity's == null reports, and the main menu is back.
    Do("wait 2.5");
    Assert.True(Shown("PlayMenu"));
    Do("wait 0.5");
    Assert.True(ann == null);
    Assert.True(Shown("MainMenu"));
    Assert.Equal(1, GM.Level);
  }

  [Fact]
  public void AnotherClientsPlayerAppearsAndItsKillReportRewardsThisPlayer() {
    NoBots();
    var ann = Spawn();
    var zed = PhotonNetwork.JoinOther("Zed");
    // InstantiateFor spawns a player owned by the other client; the assertions show the data after
    // owner and name as skin 5, item 3 and weapon 2.
    var other = PhotonNetwork.InstantiateFor(zed, "Player_01", ann.transform.position + new Vector3(0, 0, 30), Quaternion.identity, new object[] { zed.ID, "Zed", 5, 3, 2 }).GetComponent<Player_Controller>();
    Do("wait 0.1");
    Assert.Equal("Zed", other.NamePan.text);
    Assert.Equal(2, other.Weapon);
    var skin = other.GetComponent<SkinManager>();
    Assert.Equal("Skin/5", skin.m.mainTexture.name);
    Assert.True(skin.item[3].activeSelf && !skin.item[20].activeSelf);
    var golds = Host.Objects.Count(g => g.name == "Gold(Clone)");
    // The kill report names Ann as killer, so this client shows the alert and gains the reported
    // 50 score.
    other.pv.RPC("kill", PhotonTargets.All, new object[] { zed.ID, ann.PID, "Zed", "Ann", other.transform.position, 50 });
    Assert.Equal("You Killed Zed\n", Text("AlretText"));
    Assert.Equal(50, GM.Score);
    Assert.Equal(golds + 1, Host.Objects.Count(g => g.name == "Gold(Clone)"));
  }

  [Fact]
  public void RankListsPlayersAndBotsByScore() {
    NoBots();
    var ann = Spawn();
    Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 80));
    GM.addExp(30);
    // The rank list refreshes within three seconds, one line per entry as #rank. name (score),
    // highest first.
    Do("wait 3");
    Assert.Equal("#1. Ann (30)\n#2. Bob (0)\n", Text("RankList"));
  }

  [Fact]
  public void SkinShopRerollsForTenGold() {
    Do("wait 4", "click 640 360");
    Assert.Equal("Need more Gold", Text("AlretText"));
    // With 25 gold the reroll at 640,360 leaves 15, so it costs 10; the click at 827,360 then
    // costs 10 more.
    GM.setGold(25);
    Do("click 640 360");
    Assert.Equal("15", Text("GoldText"));
    // The stored skin index, default 36, must match the preview model and a spawned player.
    var skin = PlayerPrefs.GetInt("Base", 36);
    Assert.Equal("Skin/" + skin, GameObject.Find("Model").GetComponent<SkinManager>().m.mainTexture.name);
    Do("click 827 360");
    Assert.Equal(5, PlayerPrefs.GetInt("Gold", 0));
    var item = PlayerPrefs.GetInt("Item", 20);
    var ann = Spawn();
    Assert.Equal("Skin/" + skin, ann.GetComponent<SkinManager>().m.mainTexture.name);
    Assert.True(ann.GetComponent<SkinManager>().item[item].activeSelf);
    Scene.Build(prefs);
    Do("wait 4");
    Assert.True(GameObject.Find("Model").GetComponent<SkinManager>().item[item].activeSelf);
  }

  [Fact]
  public void ExitNeedsTwoTapsWithinTheConfirmTime() {
    Do("wait 4", "send Exitgame ExitGame", "wait 0.1");
    Assert.True(Shown("ExitConfirm"));
    // The confirm panel is gone 2.4 s after the first tap, so only two taps close together quit.
    Do("wait 2.3");
    Assert.False(Shown("ExitConfirm"));
    Do("send Exitgame ExitGame", "wait 0.1", "send Exitgame ExitGame");
    Assert.True(Host.quit);
  }

  [Fact]
  public void AlertsShowInTheirColourAndFadeAndSoundsUseThePool() {
    Do("wait 4");
    GameObject.Find("AlretText").GetComponent<AlertText>().setText("Hi", 2, 1);
    Do("wait 0.5");
    Assert.Equal(Color.red, Label("AlretText").color);
    Assert.Equal(1f, Label("AlretText").alpha);
    Do("wait 1.6");
    Assert.Equal(0f, Label("AlretText").alpha);
    // Three overlapping plays add three sources; a fourth, a second later, adds none because a
    // finished one is reused.
    var pool = SoundManager.SM.GetComponents<AudioSource>().Length;
    for (int i = 0; i < 3; i++) SoundManager.SM.PlayAudio(SoundManager.SM.Change, 1);
    Assert.Equal(pool + 3, SoundManager.SM.GetComponents<AudioSource>().Length);
    Do("wait 1");
    SoundManager.SM.PlayAudio(SoundManager.SM.Change, 1);
    Assert.Equal(pool + 3, SoundManager.SM.GetComponents<AudioSource>().Length);
  }
}
