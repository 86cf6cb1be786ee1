/*
 * A Back button that survives scene loads. Awake records the active scene, and OnGUI draws a green
 * 120 by 48 button near the top right only while another scene is active; pressing it loads the
 * recorded scene again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WP8NativePreviewBackButton : WPNFeaturePreview {

	private string initalSceneName = "scene";

	public static WP8NativePreviewBackButton Create() {
		GameObject obj = new GameObject("BackButton");
		return obj.AddComponent<WP8NativePreviewBackButton>();
	}

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
		this.initalSceneName = SceneManager.GetActiveScene().name;
	}
	
	

	void OnGUI() {

		float buttonWidth = 120.0f;
		float x = Screen.width - buttonWidth * 1.2f;
		float y = buttonWidth * 0.2f;

		if( !SceneManager.GetActiveScene().name.Equals(initalSceneName)) {
			Color storedColor = GUI.color;
			GUI.color = Color.green;

			if(GUI.Button(new Rect(x, y, buttonWidth, buttonWidth * 0.4f), "Back")) {	
				SceneManager.LoadScene(initalSceneName);
			}
			GUI.color = storedColor;
		}

	}



}
