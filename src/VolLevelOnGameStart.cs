/*
 * On start, copies any saved music and effects volumes from player preferences into the mixer
 * parameters of the same names; a missing key leaves that parameter unchanged.
 */
using UnityEngine;
using UnityEngine.Audio;


public class VolLevelOnGameStart : MonoBehaviour {

    public AudioMixer masterMixer;
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.HasKey("VolumeMusic"))
            { masterMixer.SetFloat("VolumeMusic", PlayerPrefs.GetFloat("VolumeMusic")); }
        if (PlayerPrefs.HasKey("VolumeEffects"))
            { masterMixer.SetFloat("VolumeEffects", PlayerPrefs.GetFloat("VolumeEffects")); }
    }
}
