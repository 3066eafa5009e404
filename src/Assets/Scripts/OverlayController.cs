/*
 * Plays full-screen overlay effects: named animator states, a fading damage flash and a decaying
 * camera shake. Animation events call AnimationEnd and Action1. Each runs the callback a caller
 * set beforehand, then clears it so it fires once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverlayController : MonoBehaviour
{
    public Camera main_camera;

    public Animator anim;
    public Action AnimationEndAction;
    public Action AnimationAction1;

    public Image damage_popup;
    public Image low_hp_overlay;

    Color transp = new Color(1, 1, 1, 0);
    Color white = Color.white;

    public void Play(string action)
    {
        anim.Play(action);
    }

    public void Damage()
    {
        // The coroutine is started by name so it can be stopped by name. A new hit then restarts
        // the fade from full white.
        StopCoroutine("crt_Damage");
        damage_popup.gameObject.SetActive(true);
        damage_popup.color = white;
        StartCoroutine("crt_Damage");
    }

    IEnumerator crt_Damage()
    {
        float max_time = 0.5f;
        float timer = max_time;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            // The flash fades linearly from white to transparent over 0.5 s, then is deactivated.
            damage_popup.color = Color.Lerp(transp, white, timer / max_time);
            yield return null;
        }

        damage_popup.gameObject.SetActive(false);
    }

    public void AnimationEnd()
    {
        if (AnimationEndAction != null)
            AnimationEndAction();
        // Cleared after running so a later animation does not repeat this callback.
        AnimationEndAction = null;
    }
    public void Action1()
    {
        if (AnimationAction1 != null)
            AnimationAction1();
        AnimationAction1 = null;
    }
    public void ShakeCamera(float strength, float time)
    {
        StartCoroutine(crt_ShakeCamera(strength, time));
    }

    IEnumerator crt_ShakeCamera(float strength, float time)
    {
        float str = strength;
        float timer = time;
        while (timer > 0)
        {
            timer -= Time.deltaTime;


            // Random offset around CameraZoom.RecomendedPosition whose radius shrinks linearly.
            // With strength 1 and time 0.5, the radius is 0.5 when 0.25 s remain, and the camera
            // returns to that position at the end.
            main_camera.transform.position = CameraZoom.RecomendedPosition + UnityEngine.Random.insideUnitSphere * str;
            str = strength * (timer / time);
            yield return null;
        }

        main_camera.transform.position = CameraZoom.RecomendedPosition;
    }
}
