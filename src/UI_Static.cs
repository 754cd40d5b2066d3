/*
 * Keeps one shared instance that shows the timer and the number of remaining enemies. Awake
 * creates the list before Start fills it with every object tagged Enemy. RemoveEnemy triggers a
 * flash animation and takes the enemy out of the list. The timer text updates only while the
 * player is alive and has not yet succeeded; otherwise the timer is stopped on every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UI_Static : MonoBehaviour
{
    public static UI_Static instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }

        enemies = new List<GameObject>();
        anim = GetComponent<Animator>();
    }

    //members
    public Text timerText;
    public Text enemiesText;
    private Animator anim;
    private List<GameObject> enemies;
  
    void Start ()
    {
        enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
	}

    void Update()
    {
        float minutes = Timer.instance.GetMinutes();
        float seconds = Timer.instance.GetSeconds();

        if (GameManager.instance.GetPlayerIsAlive() == true && GameManager.instance.GetPlayerSuccess() == false)
        {
            timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else { Timer.instance.Stop(); }

        // The format pads the count to two digits, so 7 enemies shows as 07.
        enemiesText.text = string.Format("{0:00}", enemies.Count);
    }

    public void RemoveEnemy(GameObject enemy)
    {
        anim.SetTrigger("Flash");
        enemies.Remove(enemy);
    }
}
