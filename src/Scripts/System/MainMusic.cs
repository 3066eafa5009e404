/*
 * Keeps a single music player alive across scene loads and gives static Play, Stop and Volume
 * access to it. A later instance hands its clip to the surviving one, plays or stops that player
 * according to its own playOnAwake flag, then destroys its own GameObject.
 */
using System;
using UnityEngine;

public class MainMusic : MonoBehaviour
{
    AudioSource source;
    public bool playOnAwake;

    static Action _play;
    static Action _stop;
    static Action<float> _setVolume;

    static MainMusic me;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        if (me != null)
        {
            if (me.source.clip != source.clip)
            {
                me.source.clip = source.clip;
            }

            if (playOnAwake)
            {
                Play();
            }
            else
            {
                Stop();
            }

            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);
        me = this;

        // The static delegates capture this surviving instance's AudioSource, so the static calls
        // act on it.
        InitDelegates();
    }

    public static void Play()
    {
        _play();
    }

    public static void Stop()
    {
        _stop();
    }

    public static float Volume
    {
        get { return StaticData.Music; }
        set
        {
            // The value is stored for other code to read and is applied to the source at once.
            StaticData.Music = value;
            _setVolume(value);
        }
    }

    void InitDelegates()
    {
        _play = delegate { source.Play(); };
        _stop = delegate { source.Stop(); };
        _setVolume = delegate(float vol) { source.volume = vol; };
    }
}
