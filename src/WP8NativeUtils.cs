/*
 * Static preloader show and hide calls whose bodies are empty, so they do nothing.
 */
using UnityEngine;

public class WP8NativeUtils {

	public static void ShowPreloader() {
	}
	
	public static void HidePreloader() {
	}
	
}
