/*
 * Update does nothing until Show supplies the operation. After that it fades the CanvasGroup in,
 * mirrors the load progress in the bar and percent label, and swaps in a random translated tip
 * every tip_time seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

    public float fade_time = 1;
    public float tip_time = 6;
    public Image fill_bar;
    public Text tip_label;
    public Text percent_label;
    public string[] tips;

    AsyncOperation loading;
    CanvasGroup group;
    float cur_fade_time;
    float cur_tip_time;

    /// <summary>
    /// Resets both timers and starts fully transparent, so each showing fades in again.
    /// </summary>
    public void Show(AsyncOperation ao) {
        loading = ao;
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        cur_fade_time = 0;
        cur_tip_time = 0;
        NextTip();
        fill_bar.fillAmount = ao.progress;
        gameObject.SetActive(true);
    }

    void Update() {
		if (loading == null) {
            return;
		}

        if (cur_fade_time < fade_time) {
			// Unscaled time keeps the fade and tips moving even when timeScale is 0. With
			// fade_time 1, alpha is 0.5 after half a second.
			cur_fade_time += Time.unscaledDeltaTime;
            group.alpha = cur_fade_time / fade_time;
        }

        fill_bar.fillAmount = loading.progress;
        // A progress of 0.456 reads "46 %".
        percent_label.text = Mathf.Round(loading.progress * 100).ToString() + " %";

		cur_tip_time += Time.unscaledDeltaTime;
        if (cur_tip_time > tip_time) {
            cur_tip_time = 0f;
			NextTip();
        }
    }

    [ContextMenu("NextTip")]
    public void NextTip() {
        // Tips are random, so the same tip can repeat.
        tip_label.text = Translator.Translate(tips[UnityEngine.Random.Range(0, tips.Length)]);
    }
}
