/*
 * Plays combat through the Play base class: a player is spawned, bots are placed at chosen
 * offsets, and the game is advanced by scripted steps (held joystick input, sent messages and
 * waits). Results are read back from health, scores, weapon fields, UI texts and the children of
 * named manager objects. Every test calls NoBots before it spawns its player, and several tests
 * then set fields such as HP, Level, target or speed directly to force a case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play {
  static Transform Child(string manager, int i = 0) => GameObject.Find(manager).transform.GetChild(i);

  [Fact]
  public void MoveRunsAndTurnsTheCameraFollowsAndMoveEndStops() {
    NoBots();
    var ann = Spawn();
    var from = ann.transform.position;
    Do("hold JoyStick_Connecter Move 1,0 1");
    var to = ann.transform.position;
    // One second of full right input must carry the player 13 to 14 units along x and turn it to
    // face +x, with Speed_f at 1.
    Assert.InRange(to.x - from.x, 13f, 14f);
    Assert.InRange(ann.transform.forward.x, 0.99f, 1.01f);
    Assert.Equal(1f, ann.GetComponent<Animator>().GetFloat("Speed_f"));
    Do("send JoyStick_Connecter MoveEnd", "wait 0.1");
    Assert.Equal(0f, ann.GetComponent<Animator>().GetFloat("Speed_f"));
    var camera = Camera.main.transform.position;
    Assert.Equal(to.x, camera.x, 3);
    Assert.Equal(30f, camera.y, 3);
    var label = ann.NamePan.transform;
    // A point one unit along the name label's forward lies closer to the camera than the label
    // itself, so the label faces the camera.
    Assert.True(Vector3.Distance(label.position + label.forward, camera) < Vector3.Distance(label.position, camera));
  }

  [Fact]
  public void FireSendsABulletThatHitsABotAndCountsTheAmmoDown() {
    NoBots();
    var ann = Spawn();
    var bob = Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 6));
    ann.transform.LookAt(bob.transform.position);
    Do("send JoyStick_Connecter Fire");
    // After one shot the ammo text reads 7 and one bullet sits under Bullets; 0.3 seconds later
    // Bob, six units ahead, is at HP 7 and the bullet sits under Bullet_Gabage.
    Assert.Equal("7", Text("AmmoText"));
    Assert.Equal(1, GameObject.Find("Bullets").transform.childCount);
    Do("wait 0.3");
    Assert.Equal(7, bob.HP);
    Assert.Equal(1, GameObject.Find("Bullet_Gabage").transform.childCount);
  }

  [Fact]
  public void WeaponMenuUnlocksByLevelAndAmmoAndSwitchesTheWeaponButALockedButtonTakesNoTap() {
    NoBots();
    Do("wait 4");
    GM.WS.WC.GetComponent<WeaponSelectButton>().OnClicked();
    var menu = GameObject.Find("WeaponMenu").transform;
    Assert.DoesNotContain(Enumerable.Range(1, 9), i => menu.GetChild(i).GetComponent<UnityEngine.UI.Button>().enabled);
    Do("send WeaponMenu OnClicked2");
    var ann = Spawn();
    GM.addExp(1050);
    Do("send WeaponSelectButton OnClicked");
    Assert.Equal(new[] { 1, 2, 3, 8, 9 }, Enumerable.Range(1, 9).Where(i => menu.GetChild(i).GetComponent<UnityEngine.UI.Button>().enabled));
    // At 1050 experience, weapon 8 is refused: the menu stays open and the weapon stays 1. Weapon
    // 10 is taken and closes the menu.
    Do("send WeaponMenu OnClicked 8");
    Assert.True(Shown("WeaponMenu"));
    Assert.Equal(1, ann.Weapon);
    Do("send WeaponMenu OnClicked 10");
    Assert.False(Shown("WeaponMenu"));
    Assert.Equal(10, ann.Weapon);
    Assert.Same(GM.WS.w[9], GM.WS.WC.sprite);
    Assert.Equal(7f, Camera.main.GetComponent<Follow_Camera>().vogan);
    // 4200 more experience unlocks weapon 8, whose ammo text shows Sword; OnClicked2 then closes
    // the menu without changing the weapon.
    GM.addExp(4200);
    Do("send WeaponSelectButton OnClicked", "send WeaponMenu OnClicked 8");
    Assert.Equal(8, ann.Weapon);
    Assert.Equal("Sword", Text("AmmoText"));
    Do("send WeaponSelectButton OnClicked", "send WeaponMenu OnClicked2");
    Assert.False(Shown("WeaponMenu"));
    Assert.Equal(8, ann.Weapon);
  }

  [Fact]
  public void GrenadePickupThrowAndBlast() {
    NoBots();
    var ann = Spawn();
    PhotonNetwork.InstantiateSceneObject("GItem", ann.transform.position, Quaternion.identity, 0, null);
    Do("wait 0.1");
    Assert.Equal(1, ann.GrenadeCount);
    Assert.Equal("1", Text("GrenadeCount"));
    var bob = Bot("Bob", 1, ann.transform.position + ann.transform.forward * 2);
    // The grenade count drops to 0, the held Grenade hides and a clone flies. Two seconds later
    // the clone explodes, killing Bob two units ahead and leaving the thrower at HP 0 as well.
    Do("send JoyStick_Connecter Grenade");
    Assert.Equal(0, ann.GrenadeCount);
    Assert.False(Shown("Grenade"));
    Assert.True(Shown("Grenade(Clone)"));
    Do("wait 2");
    Assert.False(Shown("Grenade(Clone)"));
    Assert.True(Shown("Explosion(Clone)"));
    Assert.False(bob.Alive);
    Assert.Equal(0, ann.HP);
  }

  [Fact]
  public void SwordHurtsWhatItTouchesAndTurnsBulletsBack() {
    NoBots();
    var ann = Spawn();
    GM.WS.OnClicked(8);
    ann.transform.LookAt(ann.transform.position + Vector3.forward);
    var bob = Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 6));
    // Walking forward for 0.3 seconds brings the sword onto Bob and leaves him at HP 7; a bullet
    // that Bob then fires from eight units away leaves the player at 10 and hurts Bob instead.
    Do("hold JoyStick_Connecter Move 0,1 0.3", "wait 0.1");
    Assert.Equal(7, bob.HP);
    bob.transform.position = ann.transform.position + new Vector3(0, 0, 8);
    BotFires(bob, ann.transform);
    Do("wait 0.6");
    Assert.Equal(10, ann.HP);
    Assert.True(bob.HP < 7);
  }

  [Fact]
  public void MasterFillsTheArenaAndEachPickupServesThePlayer() {
    Do("wait 14");
    Assert.Equal(new[] { 7, 1, 12, 9, 9, 9 }, new[] { "Medi", "GoldManager", "ItemManager", "GManager", "AmmoManager", "AIManager" }.Select(m => GameObject.Find(m).transform.childCount));
    var old = Child("Medi");
    NoBots();
    var ann = Spawn();
    GM.HPHitm(8);
    foreach (var name in new[] { "MediKit", "Gold", "Speed", "9ammo" }) PhotonNetwork.InstantiateSceneObject(name, ann.transform.position, Quaternion.identity, 0, null);
    Do("wait 0.1");
    Assert.InRange(ann.HP, 4, 10);
    Assert.Equal(11, PlayerPrefs.GetInt("Gold", 0));
    Assert.InRange(ann.speedtime, 4.8f, 5f);
    Assert.InRange(ann.Weapon9ammo, 18, 42);
    Assert.DoesNotContain(Host.Objects, g => g.name == "Speed(Clone)" && Vector3.Distance(g.transform.position, ann.transform.position) < 3);
    // The first medikit of the arena is still present now and gone after another 14 seconds.
    Assert.True(old != null);
    Do("wait 14");
    Assert.True(old == null);
  }

  [Fact]
  public void ExperienceLevelsUpGrowsAndSlowsTheTamperedDie() {
    NoBots();
    var ann = Spawn();
    // 25 experience fills the gauge to 0.5; 300 in all gives level 4 with 13 HP, a scale of 1.12
    // and Speed_Vogan2 at 0.18.
    GM.addExp(25);
    Assert.Equal(0.5f, GM.Exp_Gauge.value);
    GM.addExp(275);
    Assert.Equal("LV.4", Text("Exp_Level"));
    Assert.Equal("HP 13 / 13", Text("HPText"));
    Assert.Equal(1.12f, ann.transform.localScale.x, 3);
    Assert.Equal(0.18f, ann.Speed_Vogan2, 3);
    // Level is set directly to 9, then one more point of experience brings up the Checked Hacking
    // alert and kills the player.
    GM.Level = 9;
    GM.addExp(1);
    Assert.StartsWith("Checked Hacking", Text("AlretText"));
    Assert.False(ann.Alive);
  }

  [Fact]
  public void HitsLowerHealthWhichComesBackAndSelfdeadKills() {
    NoBots();
    var ann = Spawn();
    var bob = Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 6));
    BotFires(bob, ann.transform);
    Do("wait 0.3");
    // One bot bullet takes 3 of 10 HP, so the gauge reads 7 / 10 = 0.7; with the bot gone, HP is
    // back to 8 after 12.5 seconds.
    Assert.Equal("HP 7 / 10", Text("HPText"));
    Assert.Equal(0.7f, GM.HP_Gauge.value, 3);
    PhotonNetwork.Destroy(bob.gameObject);
    Do("wait 12.5");
    Assert.Equal(8, ann.HP);
    Do("send GameManager selfdead");
    Assert.False(ann.Alive);
  }

  [Fact]
  public void BotsSpawnWanderChaseShootScoreAndDieToTheKillersGain() {
    Do("wait 6");
    var wanderer = Child("AIManager").GetComponent<Ai>();
    Assert.Equal(wanderer.Name, wanderer.NamePan.text);
    Assert.InRange(wanderer.Weapon, 1, 3);
    var at = wanderer.transform.position;
    Do("wait 1");
    Assert.NotEqual(at, wanderer.transform.position);
    NoBots();
    foreach (Transform bot in Enumerable.Range(0, 9).Select(i => Child("AIManager", i))) PhotonNetwork.Destroy(bot.gameObject);
    var ann = Spawn();
    var bob = Bot("Bob", 1, ann.transform.position + new Vector3(0, 0, 20));
    bob.GetComponent<NavMeshAgent>().speed = 6;
    Do("wait 0.1");
    Assert.Same(ann.transform, bob.target);
    Do("wait 2");
    Assert.True(ann.HP < 10);
    bob.target = null;
    bob.GetComponent<NavMeshAgent>().speed = 0;
    // Bob is stopped and the first score box is moved onto him, so his score becomes that box's
    // Score.
    var box = Child("Scorelist");
    box.position = bob.transform.position;
    Do("wait 0.1");
    Assert.Equal(box.GetComponent<ScoreBox>().Score, bob.score);
    bob.HP = 3;
    ann.transform.LookAt(bob.transform.position);
    var score = GM.Score;
    Do("send JoyStick_Connecter Fire", "wait 0.5");
    Assert.Equal("You Killed Bob\n", Text("AlretText"));
    // A kill adds 50 plus 80 percent of the victim's score, cut to a whole number: for a score of
    // 7 that is 50 + 5 = 55.
    Assert.Equal(score + 50 + (int)(bob.score * 0.8), GM.Score);
  }
}
