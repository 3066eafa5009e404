/*
 * Shows an object's icon, translated name and a health fill bar, with a background color that
 * marks zero health. Each SetValue either pushes the value to the bar at once through SetValue or
 * assigns fill.Value.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOCard : MonoBehaviour {

	public Image icon;
	public Text name;
	public NiceFillBar fill;
	public Image back;

	private RectTransform _trans;

	/// <summary>
	/// Looks up the RectTransform on first access and reuses it afterwards.
	/// </summary>
	public RectTransform trans {
		get {
			if (_trans == null) {
				_trans = GetComponent<RectTransform>();
            }
			return _trans;
        }
    }

	public void Set(Sprite icon, string name) {
		this.icon.sprite = icon;
		this.name.text = Translator.Translate(name);
		SetValue(0f, true);
	}

	public void Set(IDamagable damagable, Sprite icon, string name) {
		this.icon.sprite = icon;
		this.name.text = Translator.Translate(name);
		SetValue(damagable, true);
	}

	public void SetValue(IDamagable io, bool instant = false) {
		// The color is set before the max check, so it turns gray at zero HP even when max HP is
		// 0.
		back.color = io.GetCurrentHP() == 0 ? Color.gray : Color.green;
		if (io.GetMaxHP() == 0) {
			fill.SetValue(0f);
			return;
		}
		// The fill is current over max HP. For example, 30 of 60 gives 0.5.
		float val = io.GetCurrentHP() / io.GetMaxHP();
		if (instant) {
			fill.SetValue(val);
		} else {
			fill.Value = val;
		}
    }

	public void SetValue(float val, bool instant = false) {
		if (instant) {
			fill.SetValue(val);
		} else {
			fill.Value = val;
        }
    }

	public void Show() {
		gameObject.SetActive(true);
    }

	public void Hide() {
		gameObject.SetActive(false);
    }
}
