/*
 * Gives the sprite renderer a random sprite from spriteList once, at Start.
 */
using UnityEngine;

public class SpriteRandomize : MonoBehaviour {

	public Sprite[] spriteList;
	private SpriteRenderer thisRenderer;

	void Awake () {
		thisRenderer = GetComponent<SpriteRenderer> ();
	}

	void Start () {
		thisRenderer.sprite = GetRandomSprite();
	}
	
	private Sprite GetRandomSprite ()
	{
		// The integer Range excludes its upper bound, so the index stays inside the array.
		int randomIndex = Random.Range (0, spriteList.Length);
		return spriteList [randomIndex];
	}
}
