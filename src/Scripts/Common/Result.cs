/*
 * Runs the result panel shown after a play. OnShow sets up the rank and total-point text, counts
 * down the present-video interval, may start a tutorial boss battle and shows ads. Update polls
 * ParameterManager's Ranking every frame so the rank text follows later changes. StartAddPoint
 * adds a reward to the stored total at once, while UpdatePoint walks the shown figure up to it
 * frame by frame. The shop handlers swap DefaultResult with the shop and the result rectangle ad,
 * and SetTutorialButton with WaitTapShop locks buttons during the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Numerics;

public class Result : MonoBehaviour {
	public GameObject ResultPanel;
	public GameObject DefaultResult;
	public GameObject RankingOn;
	public GameObject RankingOff;
	public Text TextRanking;
	public Text TextPoint;
	public GameObject	IconPresent;

	private ParameterManager _Param;
	private int    _Ranking = 0;

	private BigInteger _ShowPoint = 0;
	private BigInteger _AddPoint  = 0;

	private void Start () {
		_Param = ParameterManager.Instance;
	}
	
	private void Update () {
		UpdatePoint();
		// Only a change to a rank of zero or above switches the panels here; a change to a
		// negative rank leaves them as they are.
		if(_Param.Ranking != _Ranking){
			_Ranking = _Param.Ranking;
			if(_Ranking >= 0){
				RankingOn.SetActive(true);
				RankingOff.SetActive(false);
				TextRanking.text = string.Format(Define.TEXT_RESULT_RANKING, _Ranking);
			}
		}
	}

	public void OnShow(){
		ResultPanel.SetActive(true);
		DefaultResult.SetActive(true);

		//ランキングあるか？
		_Ranking = _Param.Ranking;
		if(_Ranking >= 0){
			RankingOn.SetActive(true);
			RankingOff.SetActive(false);
			TextRanking.text = string.Format(Define.TEXT_RESULT_RANKING, _Ranking);
		}
		else{
			RankingOn.SetActive(false);
			RankingOff.SetActive(true);
		}
		TextPoint.text  = Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, _Param.Point);

		//プレゼントビデオ取得判定
		SaveManager.Instance.Config.VideoInterval--;
		if(SaveManager.Instance.Config.VideoInterval <= 0){
			SaveManager.Instance.Config.VideoInterval = Define.VIDEO_INTERVAL;
			IconPresent.SetActive(true);
			VideoManager.Instance.Load();
		}
		SaveManager.Instance.Save();

		//リザルトボスバトル
		bool isBoss = false;
		if(TutorialManager.Instance.IsTutorial && TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.WaitResult){
			isBoss = true;
			TutorialManager.Instance.IsEndAction = true;
			if( (int)TutorialManager.Instance.CurrentParam == 1 ){
				SetTutorialButton(true);
			}
		}
		else{
			// A tutorial boss runs when TutorialNo lies within the boss range and the stage
			// progress has passed it. For example, with TutorialNo = TUTORIAL_LAST_NO + 1 and
			// StageProgress 2, boss 1 runs and TutorialNo moves on by one, so each result shows at
			// most one boss.
			int bossNum = TutorialMessage.TextBoss.Length - 1;
			if( SaveManager.Instance.Config.TutorialNo >= Define.TUTORIAL_LAST_NO &&
				SaveManager.Instance.Config.TutorialNo <= (bossNum + Define.TUTORIAL_LAST_NO) &&
				_Param.StageProgress + Define.TUTORIAL_LAST_NO > SaveManager.Instance.Config.TutorialNo ){
				isBoss = true;

				int no = Mathf.Clamp(SaveManager.Instance.Config.TutorialNo - Define.TUTORIAL_LAST_NO, 0, bossNum);
				TutorialManager.Instance.RunBoss(no);
				SaveManager.Instance.Config.TutorialNo++;
				SaveManager.Instance.Save();
			}
		}

		//広告表示
		if(!isBoss){
			AdRectangle.Show(AdRectangle.AdType.Result);
		}
		AdInterstitial.Show();
	}

	public void OnShowShop()
	{
		DefaultResult.SetActive(false);
		GetComponent<GameShop> ().OnShow ();
		AdRectangle.Hide(AdRectangle.AdType.Result);
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);

		if(TutorialManager.Instance.IsTapButton(TutorialCommand.Button.Shop)){
			TutorialManager.Instance.IsEndAction = true;
		}
	}

	public void OnHideShop()
	{
		// Rewrites the total from _Param.Point so the text matches whatever value it holds on
		// return from the shop.
		TextPoint.text  = Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, _Param.Point);
		DefaultResult.SetActive(true);
		AdRectangle.Show(AdRectangle.AdType.Result);
		SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);

		if(TutorialManager.Instance.IsTapButton(TutorialCommand.Button.Back)){
			SetTutorialButton(false);
			TutorialManager.Instance.IsEndAction = true;
		}
	}

	public void OnTapRanking()
	{
		RankingUtility.ShowLeaderboardUI();
	}

	public void OnTapPresent()
	{
		VideoManager.Instance.Show(() => {
			StartAddPoint(_Param.GetPoint * Define.RATE_VIDEO_REWARD);
			IconPresent.SetActive(false);
		});
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	//ランキングに接続するメソッド
	public void OnTapRankingSignIn()
	{
		RankingUtility.Auth();
	}


	public void StartAddPoint(BigInteger add)
	{
		_ShowPoint = _Param.Point;
		_AddPoint = add / 30;
		if(_AddPoint == 0){				//変化ゼロなあ？
			_AddPoint = 1;
		}
		_Param.Point += add;
		SaveManager.Instance.Param.Point = _Param.Point.ToString();

		// Getting a reward during the tutorial advances TutorialNo to at least 2.
		if(TutorialManager.Instance.IsTutorial && SaveManager.Instance.Config.TutorialNo < 2){
			SaveManager.Instance.Config.TutorialNo = 2;
		}
			
		SaveManager.Instance.Save();
	}

	private void UpdatePoint()
	{
		// A zero step means no count-up is running, which is the state until StartAddPoint sets
		// one.
		if(_AddPoint <= 0){ return; }
		_ShowPoint += _AddPoint;
		// Clamps the last step so the shown value never passes the real total, then ends the
		// count-up and lets a tutorial step that waits on it go on.
		if(_ShowPoint >= _Param.Point){
			_ShowPoint  = _Param.Point;
			_AddPoint = 0;
			if(TutorialManager.Instance.IsTutorial && TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.Point){
				TutorialManager.Instance.IsEndAction = true;
			}
		}
		TextPoint.text = Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, _ShowPoint);
	}

	public void SetTutorialButton(bool shop)
	{
		// True locks Retry and Shop and hides their first child until the tutorial allows a Shop
		// tap; false unlocks Retry but keeps Shop locked.
		if(shop){
			DefaultResult.transform.FindChild("Retry").GetComponent<Button>().interactable = false;
			DefaultResult.transform.FindChild("Retry").GetChild(0).gameObject.SetActive(false);

			DefaultResult.transform.FindChild("Shop").GetComponent<Button>().interactable = false;
			DefaultResult.transform.FindChild("Shop").GetChild(0).gameObject.SetActive(false);

			StartCoroutine(WaitTapShop());
		}
		else{
			DefaultResult.transform.FindChild("Retry").GetComponent<Button>().interactable = true;
			DefaultResult.transform.FindChild("Retry").GetChild(0).gameObject.SetActive(true);

			DefaultResult.transform.FindChild("Shop").GetComponent<Button>().interactable = false;
			DefaultResult.transform.FindChild("Shop").GetChild(0).gameObject.SetActive(false);
		}
	}

	private IEnumerator WaitTapShop(){
		// Polls once per frame until the tutorial reports the Shop button as the one to tap, then
		// enables it again.
		while(!TutorialManager.Instance.IsTapButton(TutorialCommand.Button.Shop)){
			yield return new WaitForEndOfFrame();
		}

		DefaultResult.transform.FindChild("Shop").GetComponent<Button>().interactable = true;
		DefaultResult.transform.FindChild("Shop").GetChild(0).gameObject.SetActive(true);
	}
}
