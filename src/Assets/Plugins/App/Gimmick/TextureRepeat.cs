/*
 * Tiles the texture once per unit of the parent's scale by rewriting this mesh's UVs.
 */
using UnityEngine;

public class TextureRepeat : MonoBehaviour {
	void Start () {
		// メッシュの取得
		MeshFilter filter = GetComponent<MeshFilter>();
		// The mesh needs exactly four vertices to take these UVs.
		Mesh mesh = filter.mesh;
		// 大きさの取得
		float xMax = transform.parent.localScale.x;
		float yMax = transform.parent.localScale.y;
		// UVマップの設定
		mesh.uv = new Vector2[]{ new Vector2( 0, 0 ), new Vector2( xMax, yMax ), new Vector2( xMax, 0 ), new Vector2( 0, yMax ) };
	}
	void Update () {
	}
}
