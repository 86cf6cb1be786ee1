/*
 * An empty result type for a picked image that holds no data.
 */
using UnityEngine;

public class WSAImagePickedResult {
	
	public WSAImagePickedResult() {
	
	}	
	
}
