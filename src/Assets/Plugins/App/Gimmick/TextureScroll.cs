/*
 * Scrolls the main texture by adding Speed per second to an offset.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour {
	MeshRenderer _Render;				// マテリアルを取得
	public Vector2 Speed;			// スピード
	Vector2 _Speed;					// スピード内部
	void Start () {
		_Render = GetComponent<MeshRenderer>();
	}
	void Update () {
		_Speed += Speed * Time.deltaTime;
		// テクスチャをスクロールさせる
		float x = Mathf.Repeat( _Speed.x, 1 );
		float y = Mathf.Repeat( _Speed.y, 1 );
		_Render.material.SetTextureOffset( "_MainTex", new Vector2( x, y ) );
	}
}
