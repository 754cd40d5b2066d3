/*
 * Sets up a level-select screen from saved PlayerPrefs values. Start runs once and, for each of
 * seven levels, reads an unlock key and a best-time key, then enables the level's button, shows or
 * hides its lock image and writes its time as mm:ss. The delete handler wipes the saved prefs and
 * puts every row back into the locked look without reloading the scene, and the click handler only
 * plays a sound. No code here writes unlock or time keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLockSystem : MonoBehaviour
{
    /// <summary>
    /// Each level has one button, one lock icon and one time label, all assigned in the Inspector.
    /// Start and the delete handler use every one of them without null checks, so each must be set.
    /// </summary>
    public Button bLevel01;
    public Image iLevel01Locked;
    public Text tLevel01Time;
    public Button bLevel02;
    public Image iLevel02Locked;
    public Text tLevel02Time;
    public Button bLevel03;
    public Image iLevel03Locked;
    public Text tLevel03Time;
    public Button bLevel04;
    public Image iLevel04Locked;
    public Text tLevel04Time;
    public Button bLevel05;
    public Image iLevel05Locked;
    public Text tLevel05Time;
    public Button bLevel06;
    public Image iLevel06Locked;
    public Text tLevel06Time;
    public Button bLevel07;
    public Image iLevel07Locked;
    public Text tLevel07Time;

    public AudioSource audioScrClick;

    /// <summary>
    /// Each level block follows the same three cases. No key, or a value other than 1, means
    /// locked. A value of 1 means unlocked, and the label shows either a formatted time or the
    /// placeholder.
    /// </summary>
    void Start ()
    {
        // HasKey separates a level that was never saved from one saved as locked, though both end
        // in the same locked look.
        if (PlayerPrefs.HasKey("Level01"))
        {
            if (PlayerPrefs.GetInt("Level01") == 1)
            {

                // Setting enabled on the Button component turns its interaction on or off, and the
                // button object itself stays active. The lock Image's enabled flag is what shows
                // the state.
                bLevel01.enabled = true;

                iLevel01Locked.enabled = false;

                // GetFloat returns 0 for a missing key. A level that is unlocked but has no time
                // saved, or a stored time of 0 or below, therefore falls through to the
                // placeholder.
                if (PlayerPrefs.GetFloat("TimeLevel01") > 0)
                {

                    float timeLevel01 = PlayerPrefs.GetFloat("TimeLevel01");
                    // Splits the seconds into whole minutes and remaining whole seconds. For 125.7
                    // the minutes are floor(2.095)=2 and the seconds are floor(5.7)=5.
                    float timeLevel01Minutes = Mathf.FloorToInt(timeLevel01 / 60);
                    float timeLevel01Seconds = Mathf.FloorToInt(timeLevel01 % 60);

                    // The 00 format pads each part to at least two digits, so 2 and 5 give 02:05.
                    // A time of 6000 seconds or more shows three minute digits, such as 100:00.
                    tLevel01Time.text = string.Format("{0:00}:{1:00}", timeLevel01Minutes, timeLevel01Seconds);
                }
                else
                {
                    Debug.Log("Level01 no time found!");

                    Debug.Log("Level01 time: " + PlayerPrefs.GetFloat("TimeLevel01"));

                    // The unlocked branches set the label text but leave its enabled flag as the
                    // scene set it.
                    tLevel01Time.text = "--:--";
                }
            }
            else
            {
                Debug.Log("Level01 locked");
                bLevel01.enabled = false;

                iLevel01Locked.enabled = true;

                // A locked level hides its time label entirely instead of showing the placeholder.
                tLevel01Time.enabled = false;
            }

        }
        else

        {
            Debug.Log("Level01 no key available");
            bLevel01.enabled = false;

            iLevel01Locked.enabled = true;

            tLevel01Time.enabled = false;
        }

        // From here each level repeats the level 1 checks with its own Level0N and TimeLevel0N
        // keys. Only the first two blocks write log messages.
        if (PlayerPrefs.HasKey("Level02"))
        {
            Debug.Log("Level02 Key found");

            if (PlayerPrefs.GetInt("Level02") == 1)
            {
                Debug.Log("Level01 unlocked");

                bLevel02.enabled = true;

                iLevel02Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel02") > 0)
                {
                    float timeLevel02 = PlayerPrefs.GetFloat("TimeLevel02");
                    float timeLevel02Minutes = Mathf.FloorToInt(timeLevel02 / 60);
                    float timeLevel02Seconds = Mathf.FloorToInt(timeLevel02 % 60);

                    tLevel02Time.text = string.Format("{0:00}:{1:00}", timeLevel02Minutes, timeLevel02Seconds);
                }
                else
                {
                    tLevel02Time.text = "--:--";
                }
            }
            else
            {
                Debug.Log("Level01 locked");
                bLevel02.enabled = false;

                iLevel02Locked.enabled = true;

                tLevel02Time.enabled = false;
            }

        }
        else
        {
            Debug.Log("Level01 no key available");
            bLevel02.enabled = false;

            iLevel02Locked.enabled = true;

            tLevel02Time.enabled = false;
        }


        // Level03 follows the same locked, unlocked-with-time and unlocked-without-time cases.
        if (PlayerPrefs.HasKey("Level03"))
        {
            if (PlayerPrefs.GetInt("Level03") == 1)
            {

                bLevel03.enabled = true;

                iLevel03Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel03") > 0)
                {
                    float timeLevel03 = PlayerPrefs.GetFloat("TimeLevel03");
                    float timeLevel03Minutes = Mathf.FloorToInt(timeLevel03 / 60);
                    float timeLevel03Seconds = Mathf.FloorToInt(timeLevel03 % 60);

                    tLevel03Time.text = string.Format("{0:00}:{1:00}", timeLevel03Minutes, timeLevel03Seconds);
                }
                else
                {
                    tLevel03Time.text = "--:--";
                }
            }
            else
            {
                bLevel03.enabled = false;

                iLevel03Locked.enabled = true;

                tLevel03Time.enabled = false;
            }

        }
        else
        {
            bLevel03.enabled = false;

            iLevel03Locked.enabled = true;

            tLevel03Time.enabled = false;
        }

        // Level04 uses the same three cases with keys Level04 and TimeLevel04.
        if (PlayerPrefs.HasKey("Level04"))
        {
            if (PlayerPrefs.GetInt("Level04") == 1)
            {

                bLevel04.enabled = true;

                iLevel04Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel04") > 0)
                {
                    float timeLevel04 = PlayerPrefs.GetFloat("TimeLevel04");
                    float timeLevel04Minutes = Mathf.FloorToInt(timeLevel04 / 60);
                    float timeLevel04Seconds = Mathf.FloorToInt(timeLevel04 % 60);

                    tLevel04Time.text = string.Format("{0:00}:{1:00}", timeLevel04Minutes, timeLevel04Seconds);
                }
                else
                {
                    tLevel04Time.text = "--:--";
                }
            }
            else
            {
                bLevel04.enabled = false;

                iLevel04Locked.enabled = true;

                tLevel04Time.enabled = false;
            }

        }
        else
        {
            bLevel04.enabled = false;

            iLevel04Locked.enabled = true;

            tLevel04Time.enabled = false;
        }

        // Level05 uses the same three cases with keys Level05 and TimeLevel05.
        if (PlayerPrefs.HasKey("Level05"))
        {
            if (PlayerPrefs.GetInt("Level05") == 1)
            {

                bLevel05.enabled = true;

                iLevel05Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel05") > 0)
                {
                    float timeLevel05 = PlayerPrefs.GetFloat("TimeLevel05");
                    float timeLevel05Minutes = Mathf.FloorToInt(timeLevel05 / 60);
                    float timeLevel05Seconds = Mathf.FloorToInt(timeLevel05 % 60);

                    tLevel05Time.text = string.Format("{0:00}:{1:00}", timeLevel05Minutes, timeLevel05Seconds);
                }
                else
                {
                    tLevel05Time.text = "--:--";
                }
            }
            else
            {
                bLevel05.enabled = false;

                iLevel05Locked.enabled = true;

                tLevel05Time.enabled = false;
            }

        }
        else
        {
            bLevel05.enabled = false;

            iLevel05Locked.enabled = true;

            tLevel05Time.enabled = false;
        }

        // Level06 uses the same three cases with keys Level06 and TimeLevel06.
        if (PlayerPrefs.HasKey("Level06"))
        {
            if (PlayerPrefs.GetInt("Level06") == 1)
            {

                bLevel06.enabled = true;

                iLevel06Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel06") > 0)
                {
                    float timeLevel06 = PlayerPrefs.GetFloat("TimeLevel06");
                    float timeLevel06Minutes = Mathf.FloorToInt(timeLevel06 / 60);
                    float timeLevel06Seconds = Mathf.FloorToInt(timeLevel06 % 60);

                    tLevel06Time.text = string.Format("{0:00}:{1:00}", timeLevel06Minutes, timeLevel06Seconds);
                }
                else
                {
                    tLevel06Time.text = "--:--";
                }
            }
            else
            {
                bLevel06.enabled = false;

                iLevel06Locked.enabled = true;

                tLevel06Time.enabled = false;
            }

        }
        else
        {
            bLevel06.enabled = false;

            iLevel06Locked.enabled = true;

            tLevel06Time.enabled = false;
        }

        // Level07 uses the same three cases with keys Level07 and TimeLevel07.
        if (PlayerPrefs.HasKey("Level07"))
        {
            if (PlayerPrefs.GetInt("Level07") == 1)
            {

                bLevel07.enabled = true;

                iLevel07Locked.enabled = false;

                if (PlayerPrefs.GetFloat("TimeLevel07") > 0)
                {
                    float timeLevel07 = PlayerPrefs.GetFloat("TimeLevel07");
                    float timeLevel07Minutes = Mathf.FloorToInt(timeLevel07 / 60);
                    float timeLevel07Seconds = Mathf.FloorToInt(timeLevel07 % 60);

                    tLevel07Time.text = string.Format("{0:00}:{1:00}", timeLevel07Minutes, timeLevel07Seconds);
                }
                else
                {
                    tLevel07Time.text = "--:--";
                }
            }
            else
            {
                bLevel07.enabled = false;

                iLevel07Locked.enabled = true;

                tLevel07Time.enabled = false;
            }

        }
        else
        {
            bLevel07.enabled = false;

            iLevel07Locked.enabled = true;

            tLevel07Time.enabled = false;
        }
    }

    /// <summary>
    /// It is public and takes no parameters, so it can be bound to a UI button event. It only plays
    /// audioScrClick, which must be assigned.
    /// </summary>
    public void PlayOnButtonClick()
    {
        audioScrClick.Play();
    }

    /// <summary>
    /// Clears saved progress and immediately redraws every row as locked, matching what Start would
    /// show with no keys.
    /// </summary>
    public void OnClickDeleteSaveState()
    {
        // DeleteAll removes every PlayerPrefs key the game stores, not only the Level and
        // TimeLevel keys read here.
        PlayerPrefs.DeleteAll();

        // Each level gets the same three changes as Start's locked branch. Level 5's time label is
        // hidden further down, after level 6's button and icon, but the end state is the same.
        bLevel01.enabled = false;

        iLevel01Locked.enabled = true;

        tLevel01Time.enabled = false;

        bLevel02.enabled = false;

        iLevel02Locked.enabled = true;

        tLevel02Time.enabled = false;

        bLevel03.enabled = false;

        iLevel03Locked.enabled = true;

        tLevel03Time.enabled = false;

        bLevel04.enabled = false;

        iLevel04Locked.enabled = true;

        tLevel04Time.enabled = false;

        bLevel05.enabled = false;

        iLevel05Locked.enabled = true;

        bLevel06.enabled = false;

        iLevel06Locked.enabled = true;

        tLevel06Time.enabled = false;

        tLevel05Time.enabled = false;

        bLevel07.enabled = false;

        iLevel07Locked.enabled = true;

        tLevel07Time.enabled = false;
    }
}
