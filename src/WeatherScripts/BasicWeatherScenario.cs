/*
 * Weather preset driving fog, rain and lightning, and Init must supply the rain and lighting
 * objects first. StartScenario blends the fog from its current values to the preset. DefaultStart
 * then applies the targets, starts random lightning and begins the countdown, and
 * HardStartScenario skips the blend. When TimeLeft runs out, FixedUpdate ends the scenario by
 * stopping lightning and raising EndScenarioEvent.
 */
using System;
using System.Collections;
using UnityEngine;

public class BasicWeatherScenario : MonoBehaviour {
    //Requriments
    private MyRainScript Rain;
    private Lighting Lighting;
    public Action EndScenarioEvent;

    //VariansForScenario
    public float TimeLeft;
    public bool IsStarted;
    public Color SkyColor;
    public Color FogColor;
    public float FogDensity;
    public float RainIntensity;
    public bool WillLighting;
    public float CloudSpeed;
    public float SpeedTransition;
    /// <summary>
    /// Blend progress from 0 to 1, advanced SpeedTransition per second.
    /// </summary>
    float Transition;

    public void Init(MyRainScript rain, Lighting lighting) {
        this.Rain = rain;
        this.Lighting = lighting;
    }

    public virtual void StartScenario(float time) {
        TimeLeft = time;
        Transition = 0;
        // The countdown waits for the blend, since only DefaultStart sets IsStarted.
        StartCoroutine("StartingScenario");
    }

    public virtual void HardStartScenario(float time) {
        TimeLeft = time;
        DefaultStart();
    }
    public void DefaultStart() {
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.fogColor = FogColor;
        Rain.RainIntensity = RainIntensity;
        // Started by name because StopCoroutine with a string stops only coroutines started that
        // way.
        if (WillLighting)
            StartCoroutine("ShowingLighting");
        IsStarted = true;
    }

    public void FixedUpdate() {
        if (IsStarted) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so TimeLeft drops in
            // seconds.
            TimeLeft -= Time.deltaTime;
            if (TimeLeft <= 0) {
                TimeLeft = 0;
                IsStarted = false;
                EndScenario();
            }
        }
    }

    protected void EndScenario() {
        if (WillLighting)
            StopCoroutine("ShowingLighting");
        if (EndScenarioEvent!=null)
            EndScenarioEvent();
    }

    protected virtual IEnumerator StartingScenario() {
        // Rain jumps to its target at once, and only the fog is blended.
        Rain.RainIntensity = RainIntensity;
        float start_fog = RenderSettings.fogDensity;
        Color start_color = RenderSettings.fogColor;
        while (true) {
            yield return new WaitForEndOfFrame();
            Transition = Mathf.MoveTowards(Transition, 1, Time.deltaTime * SpeedTransition);
            // Moving by |target - start| times Transition is a linear blend: start 0.01, target
            // 0.05 and Transition 0.5 give 0.03. With SpeedTransition 0.5 the blend takes about
            // two seconds, and a SpeedTransition of 0 keeps it from finishing.
            RenderSettings.fogDensity = Mathf.MoveTowards(start_fog, FogDensity, Mathf.Abs(FogDensity - start_fog)*Transition);
            RenderSettings.fogColor = Color.Lerp(start_color, FogColor, Transition);
            // Near 1, DefaultStart snaps the fog to its exact targets.
            if (Aux.Approximately(Transition, 1, 0.001f)) {
                DefaultStart();
                break;
            }
        }
    }

    IEnumerator ShowingLighting() {
        while (true) {
            // Strikes come at random gaps of 0 to 2 s until EndScenario stops this coroutine.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 2f));
            Lighting.ShowLighting();
        }
    }
}
