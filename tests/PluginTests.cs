/*
 * Checks the Windows Phone plugin helpers on a fresh scene: popups that report a result and then
 * destroy themselves, in-app init results, the singleton lookup, a back button that survives scene
 * loads, and the multimedia preview.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PluginTests : Play {
  [Fact]
  public void PopupsReportToOnCompleteAndGo() {
    var results = new System.Collections.Generic.List<WP8DialogResult>();
    var dialog = WP8Dialog.Create("Quit", "Leave the arena?");
    // Results are collected in call order: OK on a dialog gives YES, cancel gives NO, and the
    // message callback gives YES.
    dialog.OnComplete = results.Add;
    dialog.OnOkDel();
    var cancelled = WP8Dialog.Create("Quit", "Leave the arena?");
    cancelled.OnComplete = results.Add;
    cancelled.OnCancelDel();
    var message = WP8Message.Create("Hi", "There");
    message.OnComplete = results.Add;
    message.onPopUpCallBack();
    var rate = WP8RateUsPopUp.Create("Rate", "Us");
    rate.OnComplete = results.Add;
    // OK on the rate popup adds no result and leaves it alive a frame later; only its cancel
    // reports DECLINED and ends it.
    rate.OnOkDel();
    Host.Frame();
    Assert.True(rate != null);
    rate.OnCancelDel();
    Host.Frame();
    Assert.Equal(new[] { WP8DialogResult.YES, WP8DialogResult.NO, WP8DialogResult.YES, WP8DialogResult.DECLINED }, results);
    Assert.True(dialog == null && cancelled == null && message == null && rate == null);
  }

  [Fact]
  public void InAppInitSucceedsOnlyForZeroAndListsNoProducts() {
    // Only result code 0 counts as success, and neither result lists any products.
    Assert.True(new WP8_InAppsInitResult(0).IsSucceeded);
    Assert.True(new WP8_InAppsInitResult(4).IsFailed);
    Assert.Empty(new WP8_InAppsInitResult(0).Products);
  }

  [Fact]
  public void SingletonFindsTheScenesInstanceOrMakesOne() {
    Host.Frame();
    // HasInstance stays false until instance is first read; for WP8Message, reading instance
    // leaves a GameObject of that name to find.
    Assert.False(WPN_Singletone<AlertText>.HasInstance);
    Assert.Same(GameObject.Find("AlretText").GetComponent<AlertText>(), WPN_Singletone<AlertText>.instance);
    Assert.True(WPN_Singletone<AlertText>.HasInstance);
    var made = WPN_Singletone<WP8Message>.instance;
    Assert.Same(made, GameObject.Find("WP8Message").GetComponent<WP8Message>());
  }

  [Fact]
  public void BackButtonSurvivesSceneLoadsAndGoesBackToTheFirstScene() {
    var back = WP8NativePreviewBackButton.Create();
    Host.Click(1190, 672);
    Assert.Equal("Main", SceneManager.GetActiveScene().name);
    SceneManager.LoadScene("Level2");
    Host.Frame();
    Assert.True(back != null && GameObject.Find("GameManager") == null);
    // The back button at 1190,672 still works after Level2 replaces the scene, and it returns to
    // build index 0.
    Host.Click(1190, 672);
    Assert.Equal("Main", SceneManager.GetActiveScene().name);
    Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
  }

  [Fact]
  public void MultimediaPreviewShowsItsSampleTextureAsASprite() {
    var preview = new GameObject("Preview");
    var controller = preview.AddComponent<MultimediaSceneController>();
    controller.SampleImage = preview.AddComponent<Image>();
    controller.SampleTexture = new Texture2D(64, 32);
    Host.Frame();
    Assert.Same(controller.SampleTexture, controller.SampleImage.sprite.texture);
  }
}
