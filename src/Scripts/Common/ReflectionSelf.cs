/*
 * When the ball leaves this collider moving level or upward, the ball is sped up and an effect and
 * a sound are spawned. The "just" variants are picked whenever GameManager.JustShot is set.
 */
using UnityEngine;

public class ReflectionSelf : MonoBehaviour {

#region UnityFunc
	void Start(){}

	void Update () {}

	public void OnCollisionEnter2D(Collision2D collision){
	}

	public void OnCollisionExit2D(Collision2D collision){
		// Exits with the ball moving down are ignored.
		if( collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0 ){ return; }

		//加速
		collision.gameObject.GetComponent<Ball>().Acceleration(true);

		GameObject eft = null;
		if( GameManager.Instance.JustShot == true ){
			eft = EffectManager.Instance.Get(EffectManager.Def.EFT_REFLECTION_JUST);
		}
		else{
			eft = EffectManager.Instance.Get(EffectManager.Def.EFT_REFLECTION);
		}

		// The effect goes at the first contact point when one exists, otherwise at the ball's
		// position.
		if( collision.contacts.Length > 0 ){
			eft.transform.position = collision.contacts[0].point;
		}
		else{
			eft.transform.position = collision.transform.position;
		}

		if( GameManager.Instance.JustShot == true ){
			SoundManager.Instance.PlaySe(SoundManager.Se.BoundJust);
		}
		else{
			SoundManager.Instance.PlaySe(SoundManager.Se.BoundNormal);
		}
	}

	public void OnEnable(){}

#endregion
}
