using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Point the camera follows. It eases toward the player alone, or toward the midpoint between the
/// player and the average position of enemies within collectingDistance.
/// </summary>
public class CamPoint : MonoBehaviour
{
	public Transform player;
	private List <GameObject> enemiesInReach = new List <GameObject>();
	private float collectingDistance = 1.5f;
	private float distanceToPlayer;
	private Vector3 centerOfEnemies = Vector3.zero;
	private int enemiesInCenter;
	private Vector3 playerCamPos;
	private Vector3 enemyCamPos;
	private Vector3 newCamPos;

	//Damping Movement
	private float smoothTime = 0.8f;
	private Vector3 currentVelocity = Vector3.zero;



	void  Awake  (){

	}

	void  Update  (){
		foreach(GameObject enemy in GameManager.instance.GetEnemiesList()) {
			if (enemy != null)
			{
				distanceToPlayer = 0;
				distanceToPlayer = Vector2.Distance(player.position, enemy.transform.position); //calculate the distance between player and each Enemy
				
				// The list is kept up to date each frame: an enemy closer than 1.5 units is added
				// once, and one that moves out of range is dropped.
				if (distanceToPlayer < collectingDistance) { //if distance is less then X
					if (!enemiesInReach.Contains(enemy)) { //if the enemiesInReach Liste contains this enemy
						enemiesInReach.Add(enemy); //add him to the list
					}
				} else { //if it isnt in range
					if (enemiesInReach.Contains(enemy)) { //if he still is listed
						enemiesInReach.Remove(enemy); //remove him
					}
				}
			}
		}
		centerOfEnemies = Vector3.zero;
		enemiesInCenter = 0;
		if (enemiesInReach.Count > 0)
		{
			for (int i=0; i<enemiesInReach.Count; i++)
			{
				if (enemiesInReach[i] != null)
				{
					enemiesInCenter++;
					centerOfEnemies += enemiesInReach[i].transform.position; //sum up the position of all enemies in list
					// Running average. With enemies at (2,0) and (0,2) the center ends at (1,1),
					// and with the player at (0,0) the camera point is (0.5,0.5).
					Vector3 centerPos = centerOfEnemies / enemiesInCenter; //calc the center of enemies in reach
					enemyCamPos = (player.transform.position + centerPos) / 2; //calc point between player and center of enemies in reach
					if (player.tag == "Player")
					{
						Debug.DrawLine(player.position, enemiesInReach[i].transform.position);
						Debug.DrawLine(enemiesInReach[i].transform.position, enemyCamPos, Color.red);	//draw a line from each enemy to the center of enemyies								
					}
				} else {
					enemiesInReach.Remove(enemiesInReach[i]);
					i--;
				}
			}
			newCamPos = enemyCamPos;
		}
		else
		{
			newCamPos = player.transform.position;
		}
		// A smoothTime of 0.8 s makes the point lag, so the camera eases toward it instead of
		// snapping.
		transform.position = Vector3.SmoothDamp (transform.position, newCamPos, ref currentVelocity, smoothTime); //Dampt the Transform forwards a single point so the Camera looks more onlively
	}

	/// <summary>
	/// The next Update rebuilds the list from the GameManager enemies.
	/// </summary>
	public void ClearList()
	{
		enemiesInReach.Clear();
	}
}
