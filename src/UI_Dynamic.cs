/*
 * Keeps one shared instance that shows and hides the in-game buttons, the level text and the
 * execute image. Awake keeps the first instance, destroys any later duplicate and looks up the
 * soundtrack controller among the Camera object's children. Start then hides every button and the
 * image, so gameplay code reveals them through the Show methods. Showing the execute image also
 * pauses the soundtrack's main loop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UI_Dynamic : MonoBehaviour {

    public static UI_Dynamic instance;

    public Image excecuteImage;
    public Button restartButton;
    public Button restartOnSuccess;
    public Text levelText;
    public Button nextLevelButton;

    public AudioSource audioScrClick;

    private SoundtrackController stController;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy takes effect later, so a duplicate still runs the controller lookup below.
            Destroy(gameObject);
        }

        if (GameObject.Find("Camera").GetComponentInChildren<SoundtrackController>() != null)
        {
            stController = GameObject.Find("Camera").GetComponentInChildren<SoundtrackController>();
        }
        else { Debug.LogError("No Camera gameobject found"); }        
    }
    void Start ()
    {
        restartButton.gameObject.SetActive(false);
        restartOnSuccess.gameObject.SetActive(false);
        nextLevelButton.gameObject.SetActive(false);
        excecuteImage.gameObject.SetActive(false);
    }

    public void ShowPlayerKilledMessage(bool isActive)
    {
        restartButton.gameObject.SetActive(isActive);
    }

    public void ShowExcecuteImage(bool isActive)
    {
        excecuteImage.gameObject.SetActive(isActive);
        // Only showing the image touches the controller; hiding it leaves the loop paused.
        if (isActive == true)
        {
            stController.PauseMainLoop();
        }
    }

    public void ShowNextLevelButton(bool isActive)
    {
        nextLevelButton.gameObject.SetActive(isActive);
        // The next-level button and the restart-on-success button always appear and disappear
        // together.
        restartOnSuccess.gameObject.SetActive(isActive);
    }

    public void ShowLevelText(bool isActive)
    {
        levelText.gameObject.SetActive(isActive);
    }

    public void PlayOnButtonClick()
    {
        audioScrClick.Play();
    }

}
