// Stand-in for the UniWebView plug-in's web view component: no page is rendered; it keeps its visibility.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);

	/// <summary>
	/// Raised when the view starts loading a page.
	/// </summary>
	public event LoadBeginDelegate OnLoadBegin;

	public bool Visible { get; private set; }

	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration)
	{
		Visible = false;
	}
}
