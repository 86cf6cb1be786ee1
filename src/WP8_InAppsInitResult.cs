/*
 * Result of in-app purchase setup: status code 0 counts as success, and both product properties
 * return the list held by the manager instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WP8_InAppsInitResult : WP8_Result  {

	public WP8_InAppsInitResult(int statusCode):base( (statusCode == 0) ) {
	
	}
	
	[System.ObsoleteAttribute("This property is deprecated. Use 'Products' property instead")]
	public List<WP8ProductTemplate> products {
		get {
			return Products;
		}
	}
	
	public List<WP8ProductTemplate> Products {
		get {
			return WP8InAppPurchasesManager.Instance.Products;
		}
	}

}
