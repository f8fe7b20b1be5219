/*
 * Static helpers for a Unity app. They scale sizes from the base design size in Define to the
 * current Resolution, and read screen density and scale from Plugins once, then cache them. They
 * also draw integers from one shared System.Random and format a BigInteger as a short number plus
 * a unit from Define.BigValue. Finally, they schedule a callback on a new GameObject that carries
 * a Timer, and test the resolution against two fixed sizes.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 便利関数.
/// </summary>
public class Utility {

	// 画面密度.
	private static float? _Density;
	// 画面密度比率.
	private static float? _ScreenScale;

	// 乱数生成.
	static System.Random _Random = new System.Random();

	//-------------------------------------------------------------------------------
	//! 座標変換 横幅 （コンパイラ用）.
	//-------------------------------------------------------------------------------
	public static int ScalingWidth( int w ) {
		float scaleWidth = Resolution.width / Define.BASE_SCREEN_WIDTH;
		// The int cast truncates, e.g. a factor of 1.5 with w = 3 gives 4.5, returned as 4.
		int newW = ( int )( scaleWidth * w );

		return newW;
	}

	//-------------------------------------------------------------------------------
	//! 座標変換 縦幅 （コンパイラ用）.
	//-------------------------------------------------------------------------------
	public static int ScalingHeight( int h ) {
		float scaleHeight = Resolution.height / Define.BASE_SCREEN_HEIGHT;
		int newH = ( int )( scaleHeight * h );

		return newH;
	}

	//-------------------------------------------------------------------------------
	//! 座標変換 縦幅アスペクト比で（プロジェクタ用）.
	//-------------------------------------------------------------------------------
	public static float ScalingHeightAspect( float y ) {
		// Divides y by the base height/width ratio and multiplies it by the current one, e.g. base
		// 1.5, current 2.0, y = 3 gives 2, then 4.
		var baseScale = Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
		// Both casts keep the ratio from being cut by integer division.
		var scaleHeight = ( float )Resolution.height / ( float )Resolution.width;
		var baseY = y / baseScale;
		return baseY * scaleHeight;
	}
	//---------------------------------------------------------------------------
	//! 何もしない.
	//---------------------------------------------------------------------------
	public static void Nothing() {
	}

	//---------------------------------------------------------------------------
	//! 画面密度の取得.
	//---------------------------------------------------------------------------
	public static float GetDensity() {
		// The field stays null until the first call, so Plugins is asked only once and later calls
		// reuse the value.
		if( !_Density.HasValue ) {
			_Density = Plugins.GetDensity();
		}
		return _Density.Value;
	}

	//---------------------------------------------------------------------------
	//! 画面密度の比率.
	//---------------------------------------------------------------------------
	public static float GetScreenScale() {
		if( !_ScreenScale.HasValue ) {
			_ScreenScale = Plugins.GetScreenScale();
		}
		return _ScreenScale.Value;
	}

	//-------------------------------------------------------------------------------
	//! 範囲による乱数.
	//-------------------------------------------------------------------------------
	public static int GetRandom( int end ) {
		// Returns 0 to end - 1; a negative end throws ArgumentOutOfRangeException.
		return _Random.Next( end );
	}

	//-------------------------------------------------------------------------------
	//! 範囲による乱数.
	//-------------------------------------------------------------------------------
	public static int GetRandom( int start, int end ) {
		// start is included and end excluded; start equal to end returns start, and start above
		// end throws.
		return _Random.Next( start, end );
	}

	//-------------------------------------------------------------------------------
	//! 巨大値を文字に変換.
	//-------------------------------------------------------------------------------
	public static float ConvertBigValue( BigInteger v, out string unit ) {
		unit = string.Empty;

		// 該当する数を探す
		var sel = new Define.ValueData( "1", string.Empty );
		// Keeps the last entry whose Value is not above v, which holds if Define.BigValue ascends;
		// below the first entry the default "1" with an empty unit stays.
		foreach( var data in Define.BigValue) {
			if( v < data.Value ) {
				break;
			}
			sel = data;
		}

		// 単位に分ける
		double r = 0.0f;
		do{
			if( sel.Value > 1 ) {
				// For the last entry only the unit is returned, flagged by -1.
				if( sel == Define.BigValue[ Define.BigValue.Length - 1 ] ) {
					unit = sel.Unit;
					return -1;
				}
				// Integer part plus two digits of the remainder, e.g. Value 1000 and v 12345 give
				// 12, then 345 / 10 = 34, so 12.34; ToInt32 throws OverflowException if a quotient
				// passes the int range.
				r = BigInteger.ToInt32( v / sel.Value );
				var temp = v - sel.Value * ( int )r;
				temp = temp / ( sel.Value / 100 );
				r += BigInteger.ToInt32( temp ) * 0.01;
			} else {
				r = BigInteger.ToInt32( v );
			}
		}while( false );

		// 小数点整理
		if( r >= 1000.0 ) {
			r = Math.Floor( r );
		} else if( r >= 100.0 ) {
			r = Math.Floor( r * 10.0 ) / 10.0;
		} else if( r >= 10.0 ) {
			r = Math.Round( r * Math.Pow( 10, 2 ) ) / Math.Pow( 10, 2 );
		} else {
			r = Math.Round( r * Math.Pow( 10, 2 ) ) / Math.Pow( 10, 2 );
		}

		// 単位と合わせて返す
		unit = sel.Unit;
		return ( float )r;

	}

	//---------------------------------------------------------------------------
	//! 文字列結合.
	//---------------------------------------------------------------------------
	public static string GetTextBigValue( string format, BigInteger v ) {
		string unit = string.Empty;
		var r = ConvertBigValue( v, out unit );
		// A negative result, from the last entry or from a negative v, returns the unit alone.
		if( r < 0.0f ) {
			return unit;
		}
		// format receives the number as {0} and the unit as {1}.
		return string.Format( format, r, unit );
	}

	//---------------------------------------------------------------------------
	//! タイマ設置.
	//---------------------------------------------------------------------------
	public static void SetTimer( float sec, Action cb ) {
		// Each call makes a new GameObject, keeps no reference to it, and leaves calling cb after
		// sec to the Timer component.
		var obj = new GameObject();
		var timer = obj.AddComponent<Timer>();
		timer.Set( sec, cb );
	}

	//---------------------------------------------------------------------------
	//! 端末がiPhone5と同値かどうか.
	//---------------------------------------------------------------------------
	public static bool IsIphone5() {
		// Both sides must match exactly, so a rotated 1136×640 resolution returns false.
		return Resolution.width == 640 && Resolution.height == 1136; 
	}

	//---------------------------------------------------------------------------
	//! 端末がiPhone4と同値かどうか.
	//---------------------------------------------------------------------------
	public static bool IsIphone4() {
		return Resolution.width == 640 && Resolution.height == 960; 
	}
}
