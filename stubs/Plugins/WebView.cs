// Stand-in for the native web view plug-in (WebViewObject): keeps what it was told to show.
using System;
using UnityEngine;

/// <summary>
/// Only records and logs each call, so no page is shown or loaded, and this stub never calls
/// Callback.
/// </summary>
public class WebViewObject : MonoBehaviour {
	// The page-message callback given to Init.
	public Action<string> Callback { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }
	public bool Visible { get; private set; }
	public string Url { get; private set; }
	public string LastJS { get; private set; }

	public void Init(Action<string> callback) {
		Callback = callback;
		Debug.Log("WebViewObject: init");
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
		Debug.Log("WebViewObject: margins " + left + "," + top + "," + right + "," + bottom);
	}

	public void SetVisibility(bool visible) {
		Visible = visible;
		Debug.Log("WebViewObject: visible " + visible);
	}

	public void LoadURL(string url) {
		Url = url;
		Debug.Log("WebViewObject: load " + url);
	}

	public void EvaluateJS(string js) {
		LastJS = js;
		Debug.Log("WebViewObject: run " + js);
	}
}
