// Stand-ins for the ad, analytics and store services: Unity Ads (UnityEngine.Advertisements),
// GoogleMobileAd, GoogleAnalytics and the Windows Phone store (WP8InAppPurchasesManager). Ads play
// at once, analytics print what would be sent, and the store lists no products: nothing is bought.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements {
  public enum ShowResult { Failed, Skipped, Finished }

  public class ShowOptions {
    public Action<ShowResult> resultCallback;
  }

  public static class Advertisement {
    internal static bool ready;
    public static void Initialize(string gameId) => ready = true;
    public static bool IsReady() => ready;

    public static void Show(string placementId, ShowOptions options) {
      Console.WriteLine("[ad] rewarded ad shown");
      options.resultCallback(ShowResult.Finished);
    }
  }
}

public static class GoogleMobileAd {
  public static event Action OnInterstitialLoaded, OnInterstitialClosed;
  public static bool IsInterstitialReady { get; private set; }

  internal static void Reset() {
    OnInterstitialLoaded = OnInterstitialClosed = null;
    IsInterstitialReady = false;
  }

  public static void Init() { }

  public static void LoadInterstitialAd() {
    IsInterstitialReady = true;
    OnInterstitialLoaded?.Invoke();
  }

  /// <summary>Shows the ready interstitial, which closes at once.</summary>
  public static void ShowInterstitialAd() {
    if (!IsInterstitialReady) return;
    IsInterstitialReady = false;
    Console.WriteLine("[ad] interstitial shown");
    OnInterstitialClosed?.Invoke();
  }
}

public static class GoogleAnalytics {
  public static void StartTracking() => Console.WriteLine("[analytics] tracking started");
  public static void Send(string eventName) => Console.WriteLine("[analytics] " + eventName);
}

public class WP8ProductTemplate { }

public class WP8InAppPurchasesManager {
  public static WP8InAppPurchasesManager Instance { get; } = new WP8InAppPurchasesManager();
  public List<WP8ProductTemplate> Products { get; } = new List<WP8ProductTemplate>();
}
