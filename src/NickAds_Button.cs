/*
 * Rewarded-ad button: ads are set up on Android and iOS, and on other platforms the button removes
 * itself. A click shows an ad when one is ready. In the callback, only a finished view spawns the
 * player through Pb.OnClicked5; a skip or a failure just shows a message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class NickAds_Button : MonoBehaviour {
  public Playbutton Pb;
  void Start() {
    if (Application.platform == RuntimePlatform.Android) {
      Advertisement.Initialize("YOUR_ANDROID_GAME_ID");
    }
    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
       Advertisement.Initialize("YOUR_IOS_GAME_ID");
    }
    else {
      Destroy(gameObject);
    }
  }

  void Update() {

  }

  public void OnClicked() {
    // The ad flag is raised before showing and cleared in the result callback, or at once when no
    // ad is ready.
    ServerManager.SM.ad = true;
    if (Advertisement.IsReady()) {
      var options = new ShowOptions { resultCallback = HandleShowResult };
      Advertisement.Show(null, options);
    }
    else {
      ServerManager.SM.ad = false;
      ViewManager.VM.AlretText("No Ads");
    }
  }

  void HandleShowResult(ShowResult result) {
    ServerManager.SM.ad = false;
    switch (result) {
      case ShowResult.Finished:
        Pb.OnClicked5();
        break;
      case ShowResult.Skipped:
        ViewManager.VM.AlretText("Ad Cancle");
        break;
      case ShowResult.Failed:
        ViewManager.VM.AlretText("Ad Failed");
        break;
    }
  }
}
