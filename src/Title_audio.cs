/*
 * Copies two slider values into public volume fields and saves them to PlayerPrefs under the keys
 * "sound" and "music" each time setAudio is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title_audio : MonoBehaviour
{
    public Slider soundSlider;
    public Slider musicSlider;
    [HideInInspector]
    public float soundVolume = 1f;
    [HideInInspector]
    public float musicVolume = 1f;

    public void setAudio()
    {
        soundVolume = soundSlider.value;
        musicVolume = musicSlider.value;

        PlayerPrefs.SetFloat("sound", soundVolume);
        PlayerPrefs.SetFloat("music", musicVolume);
    }


    void Start() {}

    void Update()
    {
    }
}
