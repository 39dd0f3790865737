// Stand-in for the WebViewObject plug-in: it records what it was told and opens nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public Action<string> callback;		// the page's messages would come here
	public string url;
	public int left, top, right, bottom;
	public bool visible;

	public void Init(Action<string> cb) { callback = cb; }
	public void LoadURL(string url) { this.url = url; }
	public void SetMargins(int left, int top, int right, int bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
	public void SetVisibility(bool v) { visible = v; }
}
