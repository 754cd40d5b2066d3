/*
 * Lets grenade projectiles damage the boss only during a two-second window, which opens whenever a
 * "Grenade" object enters this trigger.
 */
using UnityEngine;
using System.Collections;
	
public class Boss_Collisions : MonoBehaviour {

	public HealthScriptBoss bossHealthScript;
	public HealthBarBoss bossHealthBarScript;
	private SpriteRenderer thisRenderer;

	private bool canDoDamage;

	void Awake () {
		thisRenderer = GetComponent<SpriteRenderer> ();
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Grenade") {
			// Stopping by name first makes each new grenade restart the window at two seconds
			// instead of an older coroutine closing it early.
			StopCoroutine ("DamageWindow");
			StartCoroutine ("DamageWindow");
		}
		if (coll.tag == "ProjectileGrenade" && canDoDamage) {
			bossHealthScript.AdjustHealth(coll.GetComponent<ShotAttributes>().GetDamagValue());
			bossHealthBarScript.StartHitFlash();
			bossHealthScript.StartHitFlash(0.1f);
		}
	}
	
	IEnumerator DamageWindow () {
		canDoDamage = true;
		yield return new WaitForSeconds (2);
		canDoDamage = false;
	}
}
