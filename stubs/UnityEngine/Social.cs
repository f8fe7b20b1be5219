// Unity エンジンのスタンドイン: Social と UnityEngine.SocialPlatforms (Unity ではない。Unity のローカルプラットフォームのような、端末内だけのランキング)
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        void LoadScores(Action<bool> callback);
        IScore localUserScore { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // ボードごとの最高点 (Host.Boot をまたいで残る)
        static readonly Dictionary<string, long> _Best = new Dictionary<string, long>();

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[Social] Authenticate local user: ok");
                callback?.Invoke(true);
            }
        }

        class Score : IScore
        {
            public int rank { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            readonly Score _score = new Score();
            public string id { get; set; }
            public IScore localUserScore => _score;

            // 居るのはローカルユーザーだけ: 点があれば 1 位、なければ 0
            public void LoadScores(Action<bool> callback)
            {
                _score.rank = id != null && _Best.ContainsKey(id) ? 1 : 0;
                Console.WriteLine($"[Social] LoadScores {id}: rank {_score.rank}");
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"[Social] ReportScore {score} to {board}");
            if (!_Best.TryGetValue(board, out long best) || score > best) _Best[board] = score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[Social] ShowLeaderboardUI");
            foreach (var pair in _Best) Console.WriteLine($"[Social]   {pair.Key}: 1. local user {pair.Value}");
        }
    }
}
