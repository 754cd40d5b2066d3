/*
 * Shows a parent HealthScript's health as this Image's fill fraction, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class HealthBar : MonoBehaviour {

	private HealthScript healthScript;
	private Image healthBar;

	void Awake(){
		//Getting components
		healthScript = GetComponentInParent<HealthScript>();
		healthBar = GetComponent<Image>();
	}

	/// <summary>
	/// Both values are cast to float, so 2 of 3 health gives a fill of 0.667 instead of 0.
	/// </summary>
	void Update (){
		
		//updating health bar
		healthBar.fillAmount = (float)healthScript.GetCurrentHealth() / (float)healthScript.GetMaxHealth();

	}
}
