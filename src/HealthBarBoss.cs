using UnityEngine;
using UnityEngine.UI;
using System.Collections;


/// <summary>
/// Reads health from HealthScriptBoss higher up in the hierarchy and mirrors it as the image fill.
/// </summary>
public class HealthBarBoss : MonoBehaviour {

	private HealthScriptBoss healthScript;
	private Image healthBar;

	/// <summary>
	/// With no HealthScriptBoss among the parents, Update throws every frame.
	/// </summary>
	void Awake(){
		//Getting components
		healthScript = GetComponentInParent<HealthScriptBoss>();
		healthBar = GetComponent<Image>();
	}

	void Update (){

		//updating health bar
		healthBar.fillAmount = (float)healthScript.GetCurrentHealth() / (float)healthScript.GetMaxHealth();

	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//Boss was hit - > initate boss hit flash
	//--------------------------------------------------------------------------------------------------------------------------------	
	public void StartHitFlash(){
		// Meant to be called from outside on each boss hit. Overlapping flashes are cut short by
		// the first one to finish.
		StartCoroutine (DoHitFlash());
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//Changing the shader of the healt bar image for 0.1 seconds
	//--------------------------------------------------------------------------------------------------------------------------------	
	private IEnumerator DoHitFlash(){
		
		//Change Shader of health bar
		healthBar.material.SetFloat("_FlashAmount",1); 
		
		//Wait for flashTime to over and reverse shader
		yield return new WaitForSeconds(0.1f);
		// The fixed 0.1 s here is separate from the boss sprite's own flash duration.
		healthBar.material.SetFloat("_FlashAmount",0);
		
	}

}
