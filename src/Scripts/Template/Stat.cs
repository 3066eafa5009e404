/*
 * Tracks a named value between 0 and a maximum, starting full. When a NiceFillBar is attached, it
 * shows the value's fraction of the maximum on that bar.
 */
using UnityEngine;

[System.Serializable]
public class Stat
{
    public string name;

    [SerializeField]
    private float max_value;

    [SerializeField]
    private float current_value;

    private NiceFillBar refered_slider;

    public Stat(string name, float max_value)
    {
        this.name = name;
        this.max_value = max_value;
        this.current_value = max_value;
    }

    public float MaxValue
    {
        get => max_value;
        set
        {
            max_value = value;
            if (refered_slider != null)
            {
                refered_slider.SetValue(current_value / max_value);
            }
        }
    }

    public float CurrentValue
    {
        get => current_value;
        set
        {
            // Clamped to 0..max_value: with a maximum of 200, setting 250 stores 200 and shows a
            // fraction of 1.
            current_value = Mathf.Clamp(value, 0, max_value);
            if (refered_slider != null)
            {
                refered_slider.Value = current_value / max_value;
            }
        }
    }

    public void SetCurrentValue(float value)
    {
        current_value = Mathf.Clamp(value, 0, max_value);
        if (refered_slider != null)
        {
            refered_slider.SetValue(current_value / max_value);
        }
    }

    public NiceFillBar ReferedSlider
    {
        get => refered_slider;
        // Assigning a bar pushes the current fraction to it at once; assigning null throws here.
        set
        {
            refered_slider = value;
            refered_slider.SetValue(current_value / max_value);
        }
    }
}
