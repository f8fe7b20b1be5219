/*
 * Forwards each received Parse push payload to Android: Awake subscribes a handler that passes the
 * current Unity activity and the payload string to a static Java helper method.
 */
using UnityEngine;
using Parse;

public class ParsePushReceiver : MonoBehaviour
{
  void Awake ()
  {
    ParsePush.ParsePushNotificationReceived += (sender, args) =>
    {
      // 受信したペイロードをAndroidのUnityのActivityに渡す
      AndroidJavaClass helper = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
      AndroidJavaClass pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      var currentActivityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
      helper.CallStatic("handleParsePushNotificationReceived", currentActivityObject, args.StringPayload);
    };
  }

  void Update ()
  {
  }
}
