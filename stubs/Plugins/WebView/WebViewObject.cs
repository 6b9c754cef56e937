// Stands in for unity-webview's WebViewObject (a native web view over the game screen). No web view exists
// here: it keeps the URL, margins and visibility it is given and shows nothing; no page is fetched.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url { get; private set; }
	public bool Visible { get; private set; }

	public void Init(Action<string> cb = null) { }

	public void LoadURL(string url) => Url = url;

	public void SetMargins(int left, int top, int right, int bottom) { }

	public void SetVisibility(bool visibility) => Visible = visibility;
}
