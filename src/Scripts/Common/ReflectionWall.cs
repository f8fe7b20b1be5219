/*
 * A wall collision during play calls Acceleration(false) on the ball, spawns a reflection effect
 * plus a wall-hit effect aligned to the wall, and plays the wall sound. A ball entering this
 * object's trigger spawns a crash effect and destroys this object.
 */
using UnityEngine;
using System;

public class ReflectionWall : MonoBehaviour {

	#region UnityFunc
	void Start(){
	}

	void Update(){
	}

	public void OnCollisionEnter2D(Collision2D collision){
		if( GameManager.Instance.IsGame == false ){ return; }

		//加速
		collision.gameObject.GetComponent<Ball>().Acceleration(false);

		GameObject eft = null;
		eft = EffectManager.Instance.Get(EffectManager.Def.EFT_REFLECTION);

		if( collision.contacts.Length > 0 ){
			eft.transform.position = collision.contacts[0].point;
		}
		else{
			eft.transform.position = collision.transform.position;
		}

		// The wall-hit effect is only positioned when contacts exist.
		eft = EffectManager.Instance.Get(EffectManager.Def.EFT_HITWALL);
		if( collision.contacts.Length > 0 ){
			Vector2 pos = collision.contacts[0].point;
			// Walls named "left" or "right" pin the effect to the wall's x and rotate it 90
			// degrees. Any other wall pins it to the wall's y.
			if( gameObject.name == "left" || gameObject.name == "right"){
				pos.x = transform.position.x;
				eft.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
			}
			else{
				pos.y = transform.position.y;
				eft.transform.rotation = Quaternion.identity;
			}
			eft.transform.position = pos;
		}

		SoundManager.Instance.PlaySe(SoundManager.Se.BoundWall);
	}
	
	public void OnTriggerEnter2D(Collider2D collision){
		if( !collision.gameObject.tag.Equals (Define.TAG_NAME_BALL) ){ return; }

		GameObject eft = EffectManager.Instance.Get(EffectManager.Def.EFT_CRASH_ENEMY);
		eft.transform.position = collision.transform.position;
		// Destroys this wall object, not the ball.
		Destroy(gameObject);
	}
	#endregion
}
