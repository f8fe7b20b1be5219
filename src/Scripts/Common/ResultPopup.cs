/*
 * Shows the end-of-play stats popup. OnOpen fills in the play count and rank, blanks the other
 * fields and sets the per-frame delegate _Update to wait for the "In" animation to finish. The
 * UpdatePoint coroutine then counts up energy, broken count, points and total points one after
 * another, sets IsLoop on the animator and either shows a delayed center ad with a close button or
 * moves _Update to UpdateLoop. UpdateLoop closes the popup on a tap and hands control to
 * UIManager.OnResult.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Numerics;

public class ResultPopup : PopupBase {
	public GameObject AdClose;
	private const int AdInterval = 3;

	enum Type
	{
		PlayNum = 0,
		Energy,
		Broke,
		Point,
		TotalPoint,
		Rank,

		Max
	}

	private static int _AdInterval = 2;
	private Animator _Animator;
	private Text[] _Text = new Text[(int)Type.Max];
	private Action _Update = Utility.Nothing;

	private int _Ranking = 0;
	private bool _IsShowAd = false;

	private void Start()
	{
		// The Type values index this array, so the child Text components must sit in the hierarchy
		// in the same order as the enum.
		_Text = UI.transform.GetComponentsInChildren<Text>();
		_Animator = UI.GetComponent<Animator>();
	}

	private void Update()
	{
		_Update();

		if(ParameterManager.Instance.Ranking != _Ranking){
			_Ranking = ParameterManager.Instance.Ranking;
			_Text[(int)Type.Rank].text = string.Format(Define.TEXT_RESULT_RANKING, _Ranking < 0 ? "-" : _Ranking.ToString());
		}
	}

	private void UpdateWaitEndAnimation()
	{
		AnimatorStateInfo stateInfo = _Animator.GetCurrentAnimatorStateInfo(0);
		// Waits until the "In" state has played through once (normalizedTime of 1 or more), then
		// starts the count-up only once by clearing _Update.
		if(!stateInfo.IsName("In")){ return; }
		if(stateInfo.normalizedTime < 1.0f){ return; }

		_Update = Utility.Nothing;
		StartCoroutine(UpdatePoint());
	}

	private IEnumerator UpdatePoint()
	{
		ParameterManager param = ParameterManager.Instance;
		BigInteger show = 0;
		bool finish = true;

		//エネルギー
		show = 0;
		finish = true;
		while(finish){
			finish = UpdatePoint(ref show, param.Energy);
			_Text[(int)Type.Energy].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, show);
			yield return new WaitForEndOfFrame();
		}

		//破壊数
		show = 0;
		finish = true;
		while(finish){
			finish = UpdatePoint(ref show, param.BrokeNum);
			_Text[(int)Type.Broke].text = string.Format(Define.TEXT_RESULT_BROKE, show);
			yield return new WaitForEndOfFrame();
		}

		//ポイント
		show = 0;
		finish = true;
		while(finish){
			finish = UpdatePoint(ref show, param.GetPoint);
			_Text[(int)Type.Point].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, show);
			yield return new WaitForEndOfFrame();
		}

		//累計ポイント
		show = 0;
		finish = true;
		while(finish){
			finish = UpdatePoint(ref show, param.Point);
			_Text[(int)Type.TotalPoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, show);
			yield return new WaitForEndOfFrame();
		}

		_Animator.SetBool("IsLoop", true);

		if(_IsShowAd){
			Utility.SetTimer(Define.RECTANGLE_DELAY_SEC, () => {
				AdRectangle.Show(AdRectangle.AdType.Center);
				AdClose.SetActive(true);
			});
		}
		else{
			_Update = UpdateLoop;
		}
	}

	/// <summary>
	/// Adds a twelfth of the target per call, or 1 for targets under 12, and returns false once the
	/// target is reached. For example, sum = 100 climbs 8, 16, … 96, then 104 is clamped to 100 on
	/// the 13th call; sum = 5 takes 5 calls; sum = 0 returns false on the first call.
	/// </summary>
	private bool UpdatePoint(ref BigInteger show, BigInteger sum)
	{
		show += sum / 12;
		if(sum < 12){ show += 1; }

		if(show >= sum){
			show = sum;
			return false;
		}
		return true;
	}

	private void UpdateLoop()
	{
		// Taps are ignored while the popup UI is inactive.
		if(!UI.activeSelf || !UIManager.Instance.IsTap()){ return; }

		OnClose();
		UIManager.Instance.OnResult();

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public override void OnOpen()
	{
		base.OnOpen();

		ParameterManager param = ParameterManager.Instance;
		_Ranking = param.Ranking;
		_Text[(int)Type.PlayNum].text     = string.Format(Define.TEXT_RESULT_PLAYNUM, param.PlayNum);
		_Text[(int)Type.Energy].text      = string.Empty;
		_Text[(int)Type.Broke].text       = string.Empty;
		_Text[(int)Type.Point].text       = string.Empty;
		_Text[(int)Type.TotalPoint].text  = string.Empty;

		_Text[(int)Type.Rank].text        = string.Format(Define.TEXT_RESULT_RANKING, param.Ranking < 0 ? "-" : param.Ranking.ToString());

		//アニメーションが終了したらカウントアップして開始
		_Update = UpdateWaitEndAnimation;
	}

	public void OnTapAdClose()
	{
		// Closing the ad hands the popup to UpdateLoop, so the next tap closes it.
		UIManager.Instance.IsTapButton = true;
		_Update = UpdateLoop;
		AdRectangle.Hide(AdRectangle.AdType.Center);
		AdClose.SetActive(false);
		_IsShowAd = false;
	}
}
