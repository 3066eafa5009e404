/*
 * Keeps a rain intensity whose setter shows the rain and plays its sound above 0, at volume
 * intensity times StaticData.Sound (0.5 × 0.8 = 0.4), and hides and stops them otherwise.
 */
using UnityEngine;

public class MyRainScript : MonoBehaviour {
    public GameObject rain;
    public AudioSource rain_sound;

    float rain_intensity;

    public float RainIntensity {
        get {
            return rain_intensity;
        }
        set {
            rain_intensity = value;
            rain.SetActive(value > 0);
            rain_sound.volume = value * StaticData.Sound;
            if (value > 0 && !rain_sound.isPlaying) rain_sound.Play();
            if (value <= 0) rain_sound.Stop();
        }
    }
}
