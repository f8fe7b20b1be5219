// スタンドイン: Parse (プッシュ通知 SDK)。ホストが Deliver でペイロードを届ける。
using System;

namespace Parse
{
    public class ParsePushNotificationEventArgs : EventArgs
    {
        public string StringPayload { get; }

        public ParsePushNotificationEventArgs(string payload)
        {
            StringPayload = payload;
        }
    }

    public static class ParsePush
    {
        public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

        /// <summary>
        /// ホスト用: プッシュ通知を受信したことにする (プレイヤーの push コマンド)。
        /// </summary>
        public static void Deliver(string payload)
        {
            Console.WriteLine("[Push] received " + payload);
            // Here the event fires only when Deliver is called, whereas Parse raises it when the
            // device receives a push.
            ParsePushNotificationReceived?.Invoke(null, new ParsePushNotificationEventArgs(payload));
        }
    }
}
