/*
 * Checks gameplay rules on a fresh scene, mostly with NoBots set so the only bots are those a test
 * places. Movement is measured by Run's x distance, shots by children under Bullets and
 * Bullet_Gabage. Several tests call RPCs directly to play the part of bots or other clients.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play {
  static int Flying => GameObject.Find("Bullets").transform.childCount;

  float Run(Player_Controller ann) {
    var x = ann.transform.position.x;
    Do("hold JoyStick_Connecter Move 1,0 0.5");
    return ann.transform.position.x - x;
  }

  [Fact]
  public void MovingIsFasterOnSpeedBoostAndWhenHurtAndSlowerWhenBig() {
    NoBots();
    var ann = Spawn();
    var normal = Run(ann);
    // Three seconds of speed boost and a 5 HP loss each run further than normal; after healing,
    // 500 experience makes the player bigger and slower.
    ann.speedtime = 3;
    Assert.True(Run(ann) > normal);
    ann.speedtime = 0;
    GM.HPHitm(5);
    Assert.True(Run(ann) > normal);
    GM.HPHitp(5);
    GM.addExp(500);
    Assert.True(Run(ann) < normal);
  }

  [Fact]
  public void WeaponThreeFiresSixSpreadBulletsAndReloadsAfterThreeShots() {
    NoBots();
    var ann = Spawn();
    GM.WS.OnClicked(3);
    ann.transform.LookAt(ann.transform.position + Vector3.forward);
    Do("wait 2.1", "send JoyStick_Connecter Fire", "wait 0.5");
    var spread = Enumerable.Range(0, 6).Select(i => GameObject.Find("Bullets").transform.GetChild(i).position.x);
    Assert.Equal(6, spread.Distinct().Count());
    Do("wait 0.6", "send JoyStick_Connecter Fire", "wait 1.1", "send JoyStick_Connecter Fire", "send JoyStick_Connecter Fire");
    Assert.Equal("0", Text("AmmoText"));
    Do("wait 2.1");
    Assert.Equal("3", Text("AmmoText"));
    Assert.True(GameObject.Find("Bullet_Gabage").transform.childCount >= 6);
    var bob = Bot("Bob", 3, ann.transform.position + new Vector3(0, 0, 60));
    var flying = Flying;
    BotFires(bob, ann.transform);
    Assert.Equal(flying + 6, Flying);
  }

  [Fact]
  public void AutomaticWeaponsFireUntilReleased() {
    NoBots();
    var ann = Spawn();
    GM.WS.OnClicked(2);
    // Holding Fire with weapon 2 gives 5 or 6 bullets in a second, flying or spent; dFire stops
    // it, so the ammo stays unchanged.
    Do("wait 3.1", "send JoyStick_Connecter Fire", "wait 1");
    Assert.InRange(Flying + GameObject.Find("Bullet_Gabage").transform.childCount, 5, 6);
    var left = Text("AmmoText");
    Do("send JoyStick_Connecter dFire", "wait 1");
    Assert.Equal(left, Text("AmmoText"));
  }

  [Fact]
  public void MissileWeaponsUseTheirOwnAmmoAndFallBackToTheLastWeaponAtTenRounds() {
    NoBots();
    var ann = Spawn();
    GM.WS.OnClicked(3);
    Do("wait 2.1");
    GM.WS.OnClicked(9);
    Do("wait 2.6");
    // Three missile shots bring Weapon9ammo to 10, which returns to the last weapon, 3, and to its
    // selector sprite.
    for (int i = 0; i < 3; i++) Do("send JoyStick_Connecter Fire", "wait 0.5");
    Assert.Equal(10, ann.Weapon9ammo);
    Assert.Equal(3, ann.Weapon);
    Assert.Same(GM.WS.w[2], GM.WS.WC.sprite);
  }

  [Fact]
  public void GrowthIsPiecewiseAndLegalChangesKeepTheShadowsInStep() {
    NoBots();
    var ann = Spawn();
    GM.HPHitp(5);
    GM.HPHitm(3);
    // 25 x 41 x 40 = 41000 experience gives level 41, scale 2.01 and Speed_Vogan2 1.515; the HP
    // changes made through GM keep the checks in step, so the next hit leaves Ann alive.
    GM.addExp(25 * 41 * 40);
    Assert.Equal(41, GM.Level);
    Assert.Equal(2.01f, ann.transform.localScale.x, 3);
    Assert.Equal(1.515f, ann.Speed_Vogan2, 3);
    GM.HPHitm(1);
    Assert.True(ann.Alive);
  }

  [Theory]
  [InlineData("Exp")]
  [InlineData("MaxHP")]
  [InlineData("HP")]
  public void TamperedValuesKillThePlayer(string field) {
    NoBots();
    var ann = Spawn();
    // Writing Exp, MaxHP or HP directly instead of through GM is caught on the next hit, which
    // reports hacking and kills the player.
    if (field == "Exp") GM.Exp += 100;
    if (field == "MaxHP") ann.MaxHP = 30;
    if (field == "HP") ann.HP = 30;
    GM.HPHitm(1);
    Assert.StartsWith("Checked Hacking", Text("AlretText"));
    Assert.False(ann.Alive);
  }

  [Fact]
  public void DamageCountsOnlyOnTheHitPlayersOwnClient() {
    NoBots();
    var ann = Spawn();
    var zed = PhotonNetwork.JoinOther("Zed");
    var other = PhotonNetwork.InstantiateFor(zed, "Player_01", ann.transform.position + new Vector3(0, 0, 30), Quaternion.identity, new object[] { zed.ID, "Zed", 5, 3, 1 }).GetComponent<Player_Controller>();
    var bob = Bot("Bob", 1, other.transform.position + new Vector3(0, 0, 6));
    Do("wait 0.1");
    // Bob hits Zed's player, but on this client Zed keeps 10 HP and Ann is untouched, since damage
    // counts only on the hit player's own client; the one bullet ends under Bullet_Gabage.
    BotFires(bob, other.transform);
    Do("wait 0.3");
    Assert.Equal(10, other.HP);
    Assert.Equal(10, ann.HP);
    Assert.Equal(1, GameObject.Find("Bullet_Gabage").transform.childCount);
  }

  [Fact]
  public void KillStreaksNameEachKillWithinTenSeconds() {
    NoBots();
    var ann = Spawn();
    // Expected streak suffix for each kill in a row; kills six and seven both say Crazy Kill, and
    // the double spaces are part of the text.
    var words = new[] { "", "Double Kill!", "Triple Kill!", "Quadra  Kill!", "Penta  Kill!", "Crazy Kill!", "Crazy Kill!" };
    for (int i = 0; i < words.Length; i++) {
      var bot = Bot("B" + i, 1, ann.transform.position + new Vector3(40, 0, 0));
      bot.pv.RPC("shot", PhotonTargets.MasterClient, new object[] { 10, ann.PID });
      Assert.Equal("You Killed B" + i + "\n" + words[i], Text("AlretText"));
    }
    // After 10.5 s without a kill the streak resets, so the next kill has no suffix.
    Do("wait 10.5");
    Bot("Late", 1, ann.transform.position + new Vector3(40, 0, 0)).pv.RPC("shot", PhotonTargets.MasterClient, new object[] { 10, ann.PID });
    Assert.Equal("You Killed Late\n", Text("AlretText"));
  }

  [Fact]
  public void RankShowsElevenRowsAtMost() {
    NoBots();
    Do("wait 4");
    for (int i = 0; i < 13; i++) Bot("B" + i, 1, new Vector3(-200 + 30 * i, 0, 100)).score = i;
    Do("wait 3");
    var rows = Text("RankList").TrimEnd('\n').Split('\n');
    Assert.Equal(11, rows.Length);
    Assert.Equal("#1. B12 (12)", rows[0]);
    Assert.Equal("#11. B2 (2)", rows[10]);
  }

  [Theory]
  [InlineData(1, "US Server Ver1.0")]
  [InlineData(5, "Asia Server Ver1.0")]
  [InlineData(6, "Austrailia Server Ver1.0")]
  public void ServerTypesNameTheirServer(int type, string label) {
    Do("wait 4", "send GameManager ServerSelect " + type, "wait 4");
    Assert.Equal(label, Text("ServerText"));
  }

  [Fact]
  public void KoreanSystemsStartOnTheOwnServer() {
    // LANG is process-wide, so it is cleared in finally so that later tests do not start on the
    // Korea server too.
    Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
    try {
      Scene.Build(prefs);
      Do("wait 4");
      Assert.Equal("Korea Server Ver1.0", Text("ServerText"));
    }
    finally {
      Environment.SetEnvironmentVariable("LANG", null);
    }
  }

  [Fact]
  public void ConnectFailureFallsBackToBestRegionAndOnlyAFullServerRetriesTheSame() {
    Do("wait 4", "send GameManager ServerSelect 2", "wait 0.03");
    // Cutting the Europe connect short and reporting cause 7 leaves the client disconnected;
    // MaxCcuReached retries Europe, while a failed connect goes to the best region, shown by the
    // empty label.
    PhotonNetwork.Disconnect();
    ServerManager.SM.OnConnectionFail((DisconnectCause)7);
    Do("wait 4");
    Assert.False(PhotonNetwork.connected);
    ServerManager.SM.OnConnectionFail(DisconnectCause.MaxCcuReached);
    Assert.Equal("Server is full,\nReconnect...", Text("AlretText"));
    Do("wait 5");
    Assert.Equal("Europe Server Ver1.0", Text("ServerText"));
    Do("send GameManager ServerSelect 2", "wait 0.03");
    PhotonNetwork.Disconnect();
    ServerManager.SM.OnFailedToConnectToPhoton();
    Assert.Equal("Server connect Err,\nAnother Server Connect", Text("AlretText"));
    Do("wait 5");
    Assert.True(PhotonNetwork.connected);
    Assert.Equal("", Text("ServerText"));
  }

  [Fact]
  public void FallingOffTheArenaKillsAndEveryThirdKilledDeathShowsAnAd() {
    NoBots();
    var ann = Spawn();
    ann.transform.position = new Vector3(240, 0, 100);
    Do("wait 1.5");
    Assert.Equal("Death from a fall", Text("AlretText"));
    Do("wait 3");
    // Of three killed deaths after the fall, only the second readies an interstitial and sets ad,
    // and ADCount is 0 after the third.
    for (int death = 1; death <= 3; death++) {
      ann = Spawn();
      ann.dead(-1, "Bob");
      Do("wait 1.2");
      Assert.Equal(death == 2, GoogleMobileAd.IsInterstitialReady);
      Assert.Equal(death == 2, ServerManager.SM.ad);
      Do("wait 2");
    }
    Assert.Equal(0, GM.ADCount);
  }

  [Fact]
  public void AGrenadeThatNeverLandsExplodesAfter3Point3Seconds() {
    NoBots();
    var ann = Spawn();
    // At x 260 the grenade has nothing to land on, so it explodes between 3.2 and 3.4 s after the
    // throw.
    ann.transform.position = new Vector3(260, 0, 100);
    ann.GrenadeCount = 1;
    Do("send JoyStick_Connecter Grenade", "wait 3.2");
    Assert.False(Shown("Explosion(Clone)"));
    Do("wait 0.2");
    Assert.True(Shown("Explosion(Clone)"));
  }

  [Fact]
  public void BotsLevelUpFromTheirScore() {
    NoBots();
    Do("wait 4");
    var bob = Bot("Bob", 1, new Vector3(0, 0, 100));
    // A 300 score raise gives the bot MAXHP 13 and scale 1.12.
    bob.pv.RPC("scoreup", PhotonTargets.All, 300);
    Assert.Equal(13, bob.MAXHP);
    Assert.Equal(1.12f, bob.transform.localScale.x, 3);
  }
}
