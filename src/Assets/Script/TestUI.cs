/*
 * Test screen that parses two numbers from inspector strings and, on tap, moves the first into the
 * second a step per frame, showing both through Utility.GetTextBigValue.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;

public class TestUI : MonoBehaviour
{
	const float MoveSec = 3f;
	
	public string StartValue;
	public string EndValue;
	
	public Text TextStart;
	public Text TextEnd;
	
	System.Numerics.BigInteger _MovePerFrame = 0;
	System.Numerics.BigInteger _Start;
	System.Numerics.BigInteger _End;
	
	float _Timer;
	
	void Start()
	{
		_Start = new System.Numerics.BigInteger(StartValue);
		_End = new System.Numerics.BigInteger(EndValue);
		
		UpdateValue();
	}
	
	void Update()
	{
		if (_MovePerFrame <= 0)
		{
			return;
		}

		System.Numerics.BigInteger add = _MovePerFrame;
		// The last step is clamped to what remains and ends the transfer; for example, 100 gives a
		// step of 3, leaving 1 after 33 frames, which moves on the 34th.
		if (add > _Start)
		{
			add = _Start;
			_MovePerFrame = 0;
		}

		_Start -= add;
		_End += add;
		
		UpdateValue();
	}

	void UpdateValue()
	{
		TextStart.text = Utility.GetTextBigValue("{0} {1}",_Start);
		TextEnd.text = Utility.GetTextBigValue("{0} {1}",_End);
	}

	public void OnTapSet()
	{
		UIManager.Instance.IsTapButton = true;
		
		_Start = new System.Numerics.BigInteger(StartValue);
		_End = new System.Numerics.BigInteger(EndValue);
		
		UpdateValue();
	}

	public void OnTapStart()
	{
		UIManager.Instance.IsTapButton = true;

		_MovePerFrame = _Start / 30;
	}
}
