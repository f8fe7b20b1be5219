using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class RankingUtility
{
	private static bool _IsSucceed = false;

	public static Action<int> CallbackRanking{ get; set; }

	public static void Auth()
	{
		#if UNITY_ANDROID
		GooglePlayGames.PlayGamesPlatform.Activate();
		#endif

		Social.localUser.Authenticate((success) => {
			if(success){
				_IsSucceed = true;
				ILeaderboard lb = Social.CreateLeaderboard ();
				lb.id = Define.RANKING_ID;
				lb.LoadScores( (result) => {
					if(result && lb.localUserScore != null && CallbackRanking != null){
						CallbackRanking.Invoke(lb.localUserScore.rank);
					}
				});
			}
		});
	}

	//ランキングを表示するメソッド
	public static void ShowLeaderboardUI()
	{
		if(_IsSucceed){
			Social.ShowLeaderboardUI();
		}
	}

	//ランキングを更新するメソッド
	public static void ReportScore( long score  )
	{
		if(_IsSucceed){
			Social.ReportScore( score, Define.RANKING_ID, (bool success) => {
				ILeaderboard lb = Social.CreateLeaderboard ();
				lb.id = Define.RANKING_ID;
				lb.LoadScores( (result) => {
					if(result && lb.localUserScore != null && CallbackRanking != null){
						CallbackRanking.Invoke(lb.localUserScore.rank);
					}
				});
			});
		}
	}
}
