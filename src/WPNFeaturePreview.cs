/*
 * An empty MonoBehaviour: it has no fields or methods and does nothing.
 */
using UnityEngine;

public class WPNFeaturePreview : MonoBehaviour {

}
