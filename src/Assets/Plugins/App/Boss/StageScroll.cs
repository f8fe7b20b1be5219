/*
 * Widens the object to the screen aspect ratio and, during Shot status, sets TextureScroll's
 * vertical speed from the ball's vertical velocity.
 */
using UnityEngine;

public class StageScroll : MonoBehaviour {
	TextureScroll _TexScroll;			// テクスチャスクロール
	void Start () {
		// テクスチャのスクロール速度を取得しておく
		_TexScroll = GetComponent<TextureScroll>();
		float wh = (float)Resolution.width / (float)Resolution.height;
		Vector3 scale = transform.localScale;
		scale.x = scale.y * wh;			// 幅を設定すれば画面横幅分に大きくなる
		transform.localScale = scale;	// 反映
	}
	void Update () {
		// 撃った時スクロールしてほしい
		if ( GameManager.Instance.StatusGame == GameManager.Status.Shot ) {
			Vector2 speed = _TexScroll.Speed;
			// Velocity at MaxReleaseSpeed gives speed 2, which means two texture wraps per second.
			speed.y = ( ( GameManager.Instance.Ball.RigidVelocityY ) / Define.MaxReleaseSpeed ) * 2;	// どうやら速度×２っぽいので×２してやる
			_TexScroll.Speed = speed;
		}

	}
}
