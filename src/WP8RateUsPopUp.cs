/*
 * A rate-us popup created like the other popups: cancelling reports DECLINED and destroys it,
 * while OnOkDel does nothing.
 */
using UnityEngine;

public class WP8RateUsPopUp : WP8PopupBase {
	
	public static WP8RateUsPopUp Create(string title, string message) {
		WP8RateUsPopUp popup = new GameObject("WP8RateUsPopUp").AddComponent<WP8RateUsPopUp>();
		popup.title = title;
		popup.message = message;
		
		popup.init();
		return popup;
		
	}
	
	public void init() {
	}
	
	public void OnOkDel() {
		//nothing to do here
	}
	
	public void OnCancelDel() {
		OnComplete(WP8DialogResult.DECLINED);
		GameObject.Destroy(this.gameObject);
	}
}
