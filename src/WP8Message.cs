/*
 * A single-button popup built by Create on a new GameObject; onPopUpCallBack reports YES through
 * OnComplete, then destroys the popup.
 */
using UnityEngine;

public class WP8Message : WP8PopupBase {
	
	public static WP8Message Create(string title, string message) {
		WP8Message popup = new GameObject("WP8Message").AddComponent<WP8Message>();
		popup.title = title;
		popup.message = message;
		
		popup.init();
		return popup;
		
	}

	public void init() {
	}
	
	public void onPopUpCallBack() {
		OnComplete(WP8DialogResult.YES);
		GameObject.Destroy(this.gameObject);
	}
}
