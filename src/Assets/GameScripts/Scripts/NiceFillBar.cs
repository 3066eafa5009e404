/*
 * A two-stage fill bar: after a change through Value, the main fill eases to the new value, then
 * the aux fill follows, both using SmoothDamp. SetValue jumps both fills at once and cancels any
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiceFillBar : MonoBehaviour {

    public Image main_fill;
    public Image aux_fill;

    public float animation_speed;

    float value;
    bool animating;
    bool main_fill_animated;

    float smooth_duration;
    float current_animation_speed;

    /// <summary>
    /// Unlike the Value setter, this does not clamp its input.
    /// </summary>
    public void SetValue(float val) {
        value = val;
        main_fill.fillAmount = val;
        aux_fill.fillAmount = val;
        animating = false;
    }
    public float Value {
        get {
            return value;
        }
        set {
            this.value = Mathf.Clamp(value, 0, 1);
            animating = true;
            current_animation_speed = animation_speed;
            smooth_duration = 0f;
            main_fill_animated = false;
        }
    }

    private void Update() {
        if (!animating) return;
        if (main_fill_animated) {
            smooth_duration += Time.deltaTime;
            // smooth_duration is passed as the smooth time and grows each frame, so the ease slows
            // the longer it runs. animation_speed is both the starting velocity and the speed cap.
            aux_fill.fillAmount = Mathf.SmoothDamp(aux_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);
            // Snaps to the target once within 0.02; with a target of 0.5, a fill of 0.49 finishes.
            if (Mathf.Abs(aux_fill.fillAmount - value) < .02f) {
                aux_fill.fillAmount = value;
                animating = false;
                main_fill_animated = false;
            }
        }
        else {
            smooth_duration += Time.deltaTime;
            main_fill.fillAmount = Mathf.SmoothDamp(main_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);
            if (Mathf.Abs(main_fill.fillAmount - value) < .02f) {
                main_fill.fillAmount = value;
                // Hands over to the aux stage with the timing and velocity reset.
                main_fill_animated = true;
                smooth_duration = 0f;
                current_animation_speed = animation_speed;
            }
                
        }
    }
}
