using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves each enemy's Canvas/Indicator child to the screen edge in the enemy's direction. It is
/// shown only while the enemy is off screen.
/// </summary>
public class OffScreenInidcator : MonoBehaviour {

	//Inspector
	public float padding;
	/// <summary>
	/// Added to the Atan2 angle, so the indicator sprite's own facing can differ from +x.
	/// </summary>
	public float rotationOffset = 180f;

	private Vector2 screenCenter;
	/// <summary>
	/// The size is taken once in Start, so later zoom or aspect changes are not reflected.
	/// </summary>
	private Vector2 camSize;

	private Camera cam;
	/// <summary>
	/// A reference to GameManager's list, not a copy. The list must not change while the foreach
	/// runs, or the enumerator throws.
	/// </summary>
	private List<GameObject> enemies;

	void Awake () {
		cam = Camera.main;
	}
	
	void Start () {
		//Calculate Camera Size
		camSize = new Vector2(cam.orthographicSize * cam.aspect * 2f, cam.orthographicSize * 2f);

		//Writing all enemies in a temporary array to manipulate their indicator elements individually
		enemies = GameManager.instance.GetEnemiesList();
	}

	void Update () {
		// The count is checked, but the loop walks the list it cached in Start.
		if (GameManager.instance.GetEnemyCount() > 0){
			
			//getting enemy from temporary list
			foreach (GameObject enemy in enemies) {
				
				Transform enemyCanvas;
				Transform indicator;

				// One destroyed entry stops the whole update for this frame, so the remaining
				// indicators are not moved.
				if (enemy != null){
					enemyCanvas = enemy.transform.FindChild("Canvas");
				}
				else{
					Debug.LogError("No enemy found");
					foreach (GameObject listedEnemy in enemies){
						Debug.Log(listedEnemy);
					}
					return;
				}

				if(enemyCanvas == null){
					Debug.LogError(enemy + " has no Canvas attached!");
					return;
				}


				indicator = enemyCanvas.FindChild("Indicator");

				if (indicator == null){
					Debug.LogError(enemy + " has no Indicator attached!");
					return;
				}
				
				// Hidden first and shown again further down when off screen, so at most one state
				// change is visible per frame.
				indicator.gameObject.SetActive(false);

				var enemyX = enemy.transform.position.x;
				var enemyY = enemy.transform.position.y;

				screenCenter = Camera.main.transform.position;
				
				//Offset
				float x = enemyX - screenCenter.x;
				// Offsets are measured from the camera position, in world units.
				float y = enemyY - screenCenter.y;

				//Indicator angle
				float m = y / x;

				//Camera ScreenSize
				Vector2 camBounds = new Vector2(camSize.x - padding, camSize.y - padding);

				//x1 and y1 for top height and width
				float yTop = camBounds.y / 2;
				//x2 and y2 for bottom height and width
				float yBot = -camBounds.y / 2;

				//x3 and y3 for left width and height
				float xLef = -camBounds.x / 2;
				//x4 and y4 for right width and height
				float xRig = camBounds.x / 2;

				//calculation position using the angle
				Vector2 newPos;
				// The line from the centre is projected onto the top or bottom edge first, then
				// clamped to the sides. Example: camBounds is (10, 6), the offset is (8, 1) and m
				// is 0.125. The top edge gives x = 24, which is more than 5, so the position
				// becomes (5, 0.625).
				if (y >= 0) {
					// When x is 0, m is infinite, and 3/∞ gives x = 0, so the projection still
					// lands at the top centre.
					newPos = new Vector2 (camBounds.y / 2 / m, camBounds.y / 2);
				} else {
					newPos = new Vector2 (-camBounds.y / 2 / m, -camBounds.y / 2);
				}

				// With the right and left edges both projected through m, the pair of checks keeps
				// the marker inside the padded screen.
				if (newPos.x < xLef) {
					newPos = new Vector2 (-camBounds.x / 2, m*( -camBounds.x / 2));
				}

				if (newPos.x > xRig) {
					newPos = new Vector2 (camBounds.x / 2, m*( camBounds.x / 2));
				}

				//show object
				if (y > yTop || y < yBot || x < xLef || x > xRig) {
					indicator.gameObject.SetActive (true);
				} else {
					indicator.gameObject.SetActive (false);
				}

				//rotating object
				float finalAngle = Mathf.Atan2 (y, x) * Mathf.Rad2Deg;
				// Converts the offset back to world space around the camera.
				newPos = new Vector2 (newPos.x + screenCenter.x, newPos.y + screenCenter.y);
				indicator.position = newPos;
				indicator.rotation = Quaternion.Euler (0, 0, finalAngle + rotationOffset);
			}
		}
	}
	
}
