/*
 * Runs a settings menu for screen resolution and full-screen mode. Start reads the available
 * resolutions, keeps the last one as the reset target and shows the current size and mode. Each
 * SetResolution call applies the next resolution in the list and wraps back to the first after the
 * end. ResetScreenSettings applies the reset target in full screen. SetScreenMode applies the
 * toggle's state at the current size.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowSizeMenu : MonoBehaviour {

    public Button resButton;
    public Toggle fullScreenToggle;
    Resolution[] resolutions;
    Resolution recommendedRes;
    int totalRes;
    int currentResPos; //chooses the index of the Resolution array
    bool isFullscreen;

    // Use this for initialization
    void Start () {
        resolutions = Screen.resolutions;
        recommendedRes = resolutions[resolutions.Length - 1];
        resButton.GetComponentInChildren<Text>().text = Screen.width + " x " + Screen.height;
        fullScreenToggle.isOn = Screen.fullScreen;
    }
	
    public void SetResolution()
    {
        // The index starts at 0, so the first press applies the first listed resolution, not the
        // one now in use. For example, with 3 entries the presses apply entries 0, 1, 2 and then 0
        // again.
        if (currentResPos < resolutions.Length)
        {
            Screen.SetResolution(resolutions[currentResPos].width, resolutions[currentResPos].height, Screen.fullScreen);
            resButton.GetComponentInChildren<Text>().text = resolutions[currentResPos].width + " x " + resolutions[currentResPos].height;
            currentResPos ++;

        }
        else if (currentResPos >= resolutions.Length)
        {
            currentResPos = 0;
            Screen.SetResolution(resolutions[currentResPos].width, resolutions[currentResPos].height, Screen.fullScreen);
            resButton.GetComponentInChildren<Text>().text = resolutions[currentResPos].width + " x " + resolutions[currentResPos].height;
            currentResPos ++;
        }
    }

    public void ResetScreenSettings()
    {
        Screen.SetResolution(recommendedRes.width, recommendedRes.height, true);
        resButton.GetComponentInChildren<Text>().text = recommendedRes.width + " x " + recommendedRes.height;
        fullScreenToggle.isOn = true;
    }

    public void SetScreenMode()
    {
        if (fullScreenToggle.isOn == true)
        {
            isFullscreen = true;
        }
        else
        {
            isFullscreen = false;
        }
        Screen.SetResolution(Screen.width, Screen.height, isFullscreen);
    }
}
