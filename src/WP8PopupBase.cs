/*
 * Fields shared by popups; OnComplete starts as an empty handler, so invoking it without a
 * subscriber does nothing.
 */
using UnityEngine;
using System;

public class WP8PopupBase : MonoBehaviour {
	
	public System.Action<WP8DialogResult> OnComplete = (a)=> {};
	public string title;
	public string message;
}
