/*
 * Bootstraps shared manager objects when a scene loads. In Awake it creates each manager prefab
 * whose static instance is still null, then calls the per-level setup on the game manager and
 * image effect manager. In Start it begins the scene fade-in.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{

    public GameObject gameManagerPrefab;
    public GameObject sceneManagerPrefab;
    public GameObject timerPrefab;
    public GameObject imageEffectManagerPrefab;

    void Awake()
    {
        // Only a scene manager that existed before this Awake gets OnLevelLoad, because the call
        // comes before any prefab is instantiated.
        if (SceneManager_Level.instance != null)
        {
            SceneManager_Level.instance.OnLevelLoad();
        }


        if (SceneManager_Level.instance == null && sceneManagerPrefab != null)
        {
            Instantiate(sceneManagerPrefab);
        }


        if (GameManager.instance == null && gameManagerPrefab != null)
        {
            Instantiate(gameManagerPrefab);
        }


        if (Timer.instance == null && timerPrefab != null)
        {
            Instantiate(timerPrefab);
        }

        if (ImageEffectManager.instance == null && imageEffectManagerPrefab != null)
        {
            Instantiate(imageEffectManagerPrefab);
        }


        if (GameManager.instance != null)
        {
            GameManager.instance.OnlevelLoad();

        }

        if (ImageEffectManager.instance != null)
        {
            ImageEffectManager.instance.ImageEffectOnSceneLoad();

        }

    }

    void Start()
    {
        if (SceneManager_Level.instance != null)
        {
            SceneManager_Level.instance.StartLevelFadeIn();


        }


    }

}
