using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
public class Shield : MonoBehaviour {

	public int maxHealth = 3;
	public AudioSource audioScrCollision;

	private int currentHealth;

	private SpriteRenderer thisRenderer;

	/// <summary>
	/// The renderer is fetched in Start, so a hit before Start would reach DoHitFlash with a null
	/// renderer.
	/// </summary>
	void Start () {
		currentHealth = maxHealth;
		thisRenderer = GetComponent<SpriteRenderer> ();
	}

	public void AdjustHealth (int damage){
		currentHealth -= damage;
		// audioScrCollision is required, because it is played with no null check.
		audioScrCollision.Play ();

		if (currentHealth <= 0) {
			// The sound is stopped because the AudioSource is part of the object being destroyed.
			audioScrCollision.Stop();
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Damage is read from the damageValue field directly, while enemies go through GetDamagValue.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){

		//Projectil hit
		if (coll.gameObject.tag == "Projectile" || coll.gameObject.tag == "ProjectileGrenade"){

			//Adjust Health Points
			AdjustHealth(coll.gameObject.GetComponent<ShotAttributes>().damageValue);
			
			//Destroy the shot
			Destroy (coll.gameObject);
			
			//Coroutines responsible for the flashing and the knockback on health reduction
			StartCoroutine(DoHitFlash());
			
		}
	}

	//Changing the shader of the enemy for "flashTime", to indicate the enemy is hurt
	private IEnumerator DoHitFlash(){
		
		//Change Shader of enemy
		thisRenderer.material.SetFloat("_FlashAmount",1); 
		
		//Wait for flashTime to over and reverse shader
		yield return new WaitForSeconds(0.07f);
		// If the shield is destroyed during this wait, the coroutine ends with it.
		thisRenderer.material.SetFloat("_FlashAmount",0);
	}

}
