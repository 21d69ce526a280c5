// Stand-in for the web view plug-in's SampleWebView: opening shows the page's address on the
// console and makes the "WebViewObject" that closing removes.
using UnityEngine;

public class SampleWebView : MonoBehaviour
{
    public string Url;

    public void OpenHtml()
    {
        new GameObject("WebViewObject");
        UnityEngine.Debug.Log("[web view stand-in] showing " + Url);
    }
}
