/*
 * A yes/no popup: Create puts it on a new GameObject with its title and message, and each handler
 * reports YES or NO through OnComplete, then destroys that object.
 */
using UnityEngine;

public class WP8Dialog : WP8PopupBase {

	public static WP8Dialog Create(string title, string message) {
		WP8Dialog dialog = new GameObject("WP8Dialog").AddComponent<WP8Dialog>();
		dialog.title = title;
		dialog.message = message;
		
		dialog.init();
		return dialog;
	}

	
	public void init() {
	}
	
	
	public void OnOkDel() {
		OnComplete(WP8DialogResult.YES);
		GameObject.Destroy(this.gameObject);
	}
	
	public void OnCancelDel() {
		OnComplete(WP8DialogResult.NO);
		GameObject.Destroy(this.gameObject);
	}
}
