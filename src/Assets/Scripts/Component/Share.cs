/*
 * Shares a fixed image with a text through an Android send intent aimed at one app package,
 * logging a share event first. Twitter starts a coroutine that, if no copy exists yet, reads
 * share.png from streaming assets with WWW and writes it to persistent data. It then waits until
 * the file is visible and builds the intent with the text from Define.SHARE_TWITTER_COMMENT and
 * the image as a file URI stream. Any exception raised while building or starting the intent is
 * caught and ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class Share : MonoBehaviour
{
    public string ImagePath { get; set; }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Twitter()
    {
        SendAnalytics("Twitter");

        StartCoroutine(CreateIconFileForTwitter());
    }

    private IEnumerator CreateIconFileForTwitter()
    {
        // The copy is kept, so later shares reuse the written file without reloading it.
        ImagePath = Application.persistentDataPath + "/share.png";

        if (!File.Exists(ImagePath))
        {
            string saveFileUrl = Application.streamingAssetsPath + "/share.png";

            // On Android streaming assets sit inside the packed app, so they are read with WWW
            // rather than the File APIs.
            WWW www = new WWW(saveFileUrl);
            yield return www;

            System.IO.File.WriteAllBytes(ImagePath, www.bytes);
        }

        //保存が終わるまで処理を待つ
        while (!File.Exists(ImagePath))
        {
            // Polls once per frame until the written file is visible.
            yield return new WaitForEndOfFrame();
        }

        try
        {
            Debug.Log(ImagePath + " " + File.Exists(ImagePath) + " " + Define.SHARE_TWITTER_COMMENT);

            // android OSのランタイム
            using AndroidJavaClass cUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject oCurrentActivity = cUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");

            using AndroidJavaObject oIntent = new AndroidJavaObject("android.content.Intent");
            oIntent.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
            oIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            oIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", Define.SHARE_TWITTER_COMMENT);

            // アイコン付き
            if (ImagePath != null && ImagePath.Length > 0)
            {
                oIntent.Call<AndroidJavaObject>("setType", "image/*");
                oIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("parse", "file://" + ImagePath));
            }
            // アイコン無し
            else
            {
                // Without an image only the text extra is sent.
                oIntent.Call<AndroidJavaObject>("setType", "text/plain");
            }
            oCurrentActivity.Call("startActivity", oIntent);
        }
        catch (System.Exception)
        {
        }
    }

    private void SendAnalytics(string share)
    {
        // Logging is skipped when no analytics instance exists; each event gets its own start and
        // stop of a session.
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.StartSession();
            GoogleAnalyticsV4.instance.LogEvent("Share", share, string.Empty, 0);
            GoogleAnalyticsV4.instance.StopSession();
        }
    }
}
