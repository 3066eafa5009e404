/*
 * HUD frame for level, XP, HP and food. Entry lvl-1 of xp_to_lvl is the XP needed to leave level
 * lvl. AddXP carries surplus XP across level-ups, raises OnLevelUp and stops at the last level.
 * The low-HP and low-food flags make Update pulse the matching icon and flash its bar red.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerFrame : MonoBehaviour {

    public event Action<int> OnLevelUp;

    public Text level_label;
    public Image xp_slider;
    public NiceFillBar hp_slider;
    public NiceFillBar food_slider;
    public Transform add_hp, add_food;

    int[] xp_to_lvl;
    [SerializeField]
    private int lvl = 1;
    [SerializeField]
    private int xp;
    private bool maxed;
		
    private bool hp_is_low;
    private bool food_is_low;

    /// <summary>
    /// Restores a saved state. A level past the table, such as level 4 with three thresholds, marks
    /// the frame maxed.
    /// </summary>
    public void Init(int[] xp_to_lvl, int lvl, int xp) {
        this.xp_to_lvl = xp_to_lvl;
        this.lvl = lvl;
        this.xp = xp;
        if (xp_to_lvl.Length < lvl) {
            MaxLevel();
        }
        else {
			level_label.text = lvl.ToString();
			SetXP(xp);
        }
    }

	/// <summary>
	/// Rebuilds the level and XP from a total, counting up from level 1.
	/// </summary>
	public void Init(int[] xp_to_lvl, int summary_xp) {
        SetLvl(1);
		this.xp_to_lvl = xp_to_lvl;
        AddXP(summary_xp);
	}

    /// <summary>
    /// next_xp is the surplus beyond the threshold and feeds the recursive call. Take thresholds
    /// {100, 200}, level 1 and 80 xp, then call AddXP(250). The surplus is 230, so the level
    /// becomes 2. That leaves a surplus of 30 and level 3, which is past the table, so the frame
    /// maxes and drops the 30.
    /// </summary>
    public void AddXP(int add_xp) {
        if (maxed) return;

		int next_xp = xp + add_xp - CurrentLvlXPTrashold;

		xp = Mathf.Clamp(xp + add_xp, 0, CurrentLvlXPTrashold);

		if (xp < CurrentLvlXPTrashold) {
			SetXP(xp);
			return;
		}
		// Listeners get the new level before lvl changes.
		if (OnLevelUp != null) OnLevelUp(lvl + 1);
        SetLvl(lvl + 1);
		if (xp_to_lvl.Length < lvl) {
            MaxLevel();
            return;
		}
		xp = 0;
		AddXP(next_xp);
    }

    void MaxLevel() {
        xp_slider.fillAmount = 1f;
		level_label.text = lvl.ToString();
        maxed = true;
    }

    void SetXP(int set_xp) {
        xp = set_xp;
        // The fill is the share of the current threshold, so 50 of 200 gives 0.25.
        xp_slider.fillAmount = (float)xp / CurrentLvlXPTrashold;
    }

    void SetLvl(int set_lvl) {
        lvl = set_lvl;
        level_label.text = lvl.ToString();
    }

    int CurrentLvlXPTrashold {
        get {
            return xp_to_lvl[lvl - 1];
        }
    }

    public bool HpIsLow {
        get {
            return hp_is_low;
        }

        set {
            // Setting true only raises the flag. Clearing it restores the icon scale and the white
            // fill.
            hp_is_low = value;
            if (value) return;

            add_hp.localScale = Vector3.one;
            hp_slider.main_fill.color = Color.white;
        }
    }

    public bool FoodIsLow {
        get {
            return food_is_low;
        }

        // The hunger message is queued only when the flag goes from false to true.
        set {
            if (value) {
                if (food_is_low) {
                    return;
                }

                MessageQueue.Add(new Message("I'm so hungry!"));
            }
            else {
				add_food.localScale = Vector3.one;
				food_slider.main_fill.color = Color.white;
            }
            food_is_low = value;
        }
    }

    void Update() {
        // The scale ping-pongs between 1 and 1.25 every half second, and the red blend swings
        // fully every two seconds.
        float pingpong_scale = Mathf.PingPong(Time.time, 0.25f) + 1;
        float pingpong_lerp = Mathf.PingPong(Time.time, 1);

        if (hp_is_low) {
            add_hp.localScale = Vector3.one * pingpong_scale;
            hp_slider.main_fill.color = Color.Lerp(Color.white, Color.red, pingpong_lerp);
        }
        if (food_is_low) {
			add_food.localScale = Vector3.one * pingpong_scale;
			food_slider.main_fill.color = Color.Lerp(Color.white, Color.red, pingpong_lerp);
        }
    }
}
