/*
 * Runs a day-night cycle. Real seconds accumulate into a position within a day of 24 ×
 * ratio_1h_sec seconds. That position becomes an hour-minute value whose fractional hour samples a
 * lighting curve for the scene light and the ambient intensity. Init must run before the first
 * Update, because it creates the HourMin that Update writes to. A separate timer raises
 * OnHourPlayed about every ratio_1h_sec real seconds, and AddTime shifts the clock by converting
 * the advanced game time back into seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeController : MonoBehaviour {


    public HourMin StartTime; // Игровое время (h,m) в начале игры.
    public int xp_per_hour;
    [Header("Light")]
    public Light light;
    public AnimationCurve lighting_curve_by_24h;
    public float light_curve_multipler;

    [Header("Data")]
    public float ratio_1h_sec = 60;

    float sys_time_sec;
    HourMin game_time;
    float sys_played;

    float hour_timer;
    public event Action OnHourPlayed;
    public void Init() {
        game_time = new HourMin();
        game_time.Set(StartTime);
        sys_time_sec = game_time.GetSystemTime(ratio_1h_sec);
        light.intensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
    }


    void Update() {


        sys_time_sec += Time.deltaTime;
        // Wraps the clock to midnight once a full day has passed; with a ratio of 60 it resets
        // after 1440 seconds.
        if (sys_time_sec >= SecondsInOneDay) {
            sys_time_sec = 0;
        }

        sys_played += Time.deltaTime;

        hour_timer += Time.deltaTime;
        if (hour_timer > ratio_1h_sec) {
            if (OnHourPlayed != null) {
                hour_timer = 0;
                OnHourPlayed();
            }
        }
       
        game_time.Set(sys_time_sec, ratio_1h_sec);

        light.intensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
        RenderSettings.ambientIntensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
    }


    public float SecondsInOneDay {
        get { return ratio_1h_sec * 24; }
    }

    public HourMin GameTime {
        get { return game_time; }
    }

    public void AddTime(int h, int m) {
        // Overflow is left to the property setters. For example, 22:50 plus 1h20m sets H to 23,
        // then M to 70, which becomes 10 and bumps H to 24, which wraps to 0, giving 0:10.
        game_time.Set(game_time.H + h, game_time.M + m);
        sys_time_sec = game_time.GetSystemTime(ratio_1h_sec);
    }

}

[Serializable]
public class HourMin {
    public int h;
    public int m;
    public int H {
        get {
            return h;
        }

        set {
            h = value;
            // Subtracts 24 only once, so 25 becomes 1.
            if (h > 23)
                h = h - 24;
        }
    }
    public int M {
        get {
            return m;
        }

        set {
            m = value;
            if (M > 59) {
                m = m - 60;
                H++;
            }
        }
    }
    /// <summary>
    /// Converts real seconds into hours and minutes. For example, 930 seconds at a ratio of 60
    /// gives 15.5, so H is 15 and M is round(0.5 × 60) = 30. If rounding yields 60, the M setter
    /// rolls it into the next hour.
    /// </summary>
    public HourMin Set(float system_seconds, float ratio) {
        float floatValue = system_seconds / ratio;
        H = (int)floatValue;
        M = Mathf.RoundToInt((floatValue - H) * 60);
        return this;
    }
    public HourMin Set(int h, int m) {
        H = h;
        M = m;
        return this;
    }
    public HourMin Set(HourMin hm) {
        return Set(hm.H, hm.M);
    }
    public float GetSystemTime(float ratio) {
        return H * ratio + M * ratio / 60;
    }
    /// <summary>
    /// Returns fractional hours, for example 15:30 as 15.5, which is the x value sampled on the
    /// lighting curve.
    /// </summary>
    public float GetGameTime() {
        return H + M / 60f;
    }
}
