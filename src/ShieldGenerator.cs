/*
 * Spawns a shield at Start that follows this object with an offset; once the shield is destroyed,
 * the health bars appear and the state reads inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldGenerator : MonoBehaviour {


	public Transform shieldPrefab;
	private Transform shield;
	public Image healthBar;
	public Image healthBarBG;
	private bool isActive;
	public Vector2 positionOffset = new Vector2(0f,0f);

	// Use this for initialization
	void Start ()
	{
		shield = Instantiate(shieldPrefab, transform.position, Quaternion.identity) as Transform;
		healthBar.enabled = false;
		healthBarBG.enabled = false;
	}

	void Update()
	{
		// Unity reports a destroyed shield as null, which switches on the health bars.
		if (shield != null)
		{
			shield.position = transform.position + (Vector3)positionOffset;
			isActive = true;
		}
		else
		{
			healthBar.enabled = true;
			healthBarBG.enabled = true;
			isActive = false;
		}
	}

	public bool GetShieldState()
	{
		return isActive;
	}
}
