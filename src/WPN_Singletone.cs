/*
 * Lazy component singleton: instance returns the cached T, else finds one in the scene, else
 * creates one. HasInstance checks only the cache.
 */
using UnityEngine;

public class WPN_Singletone<T> : MonoBehaviour where T : MonoBehaviour {
	
	private static T _instance;
	public static T instance {
		
		get
		{
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if(_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
	  			}
			}
			
			return _instance;
		}
	}
	

	public static bool HasInstance {
		get {
			if(_instance == null) {
				return false;
	  		}
			
			return true;
		}
	}
	
	

	
}
