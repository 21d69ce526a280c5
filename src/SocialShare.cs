/*
 * Opens Android's share sheet with an invitation built from subject, the player's referral code
 * taken from SocketIOComponent, and body. The click handler only starts the ShareAndroidText
 * coroutine. That coroutine waits for the end of the frame, then builds an ACTION_SEND text/plain
 * Intent through Unity's AndroidJavaObject bridge. It wraps the Intent in a chooser and starts it
 * from UnityPlayer.currentActivity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialShare : MonoBehaviour
{

    private string subject = "بازی نفوذی رو از لینک زیر دانلود کنید! کد منم یادت نره بزنی : ";
    private string body = "http://game-download.example/";

    public void OnAndroidTextSharingClick()
    {
        StartCoroutine(ShareAndroidText());
    }


    IEnumerator ShareAndroidText()
    {
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        // The subject extra gets the referral code appended directly after the subject text.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject+SocketIOComponent.instance.referalCode.text);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "کجا میخوای دعوت بفرستی؟");

        // Intent extras are keyed, so the second EXTRA_TEXT on the next line replaces this value;
        // the sent text is subject, code, a newline and body.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), subject + SocketIOComponent.instance.referalCode.text + "\n" + body);
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        //Create the Chooser
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        // Starting the chooser rather than the Intent itself lets the user pick the receiving app.
        currentActivity.Call("startActivity", chooser);
    }
}
