/*
 * On enable, the screen shows the hours survived and the current level, then runs a coroutine in
 * three timed phases. XP counts up over 1 second and the double-up button appears, a 0.5 second
 * pause follows, and then the continue button shrinks from scale 2 to 1 over 0.3 seconds. Unscaled
 * time keeps all of this running while timeScale is 0. SaveXP resets HP and hunger, stores total
 * XP, unequips and saves. DoubleXP grants the run's XP a second time only when the rewarded ad
 * call returns true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeathScreen : MonoBehaviour {

	public Image fill_xp;
	public Text xp_label;
	public Text hours_label;

	public GameObject double_up_button;
	public GameObject continue_button;

	public Text level_label;

	private void OnEnable() {
		hours_label.text = string.Format("{0}{1}{2}", Translator.Translate("You survived "), MainController.Instance.total_hours_this_try, Translator.Translate(" hours"));
		level_label.text = MainController.Instance.player_frame.level_label.text;
		StartCoroutine(crt_CountScore());
    }

	public IEnumerator crt_CountScore() {
		float timer = 0;
		float max_time = 1;

		while (timer < max_time) {
			timer += Time.unscaledDeltaTime;
			// The displayed count grows in proportion to elapsed time. For example, with 200 XP at
			// 0.5 s it reads 100.
			xp_label.text = Mathf.Round(MainController.Instance.total_xp_this_try * (timer / max_time)).ToString();
			fill_xp.fillAmount = timer / max_time;
			yield return null;
        }

		xp_label.text = MainController.Instance.total_xp_this_try.ToString();
		fill_xp.fillAmount = 1;
		double_up_button.SetActive(true);

		timer = 0;
		max_time = 0.5f;
		while (timer < max_time) {
			timer += Time.unscaledDeltaTime;
			yield return null;
        }

		max_time = 0.3f;
		timer = max_time;
		continue_button.SetActive(true);
		continue_button.transform.localScale = Vector2.one * 2;
		while (timer > 0) {
			timer -= Time.unscaledDeltaTime;
			// The scale is 1 + timer / max_time: 2 at the start, falling to about 1 when the timer
			// runs out.
			continue_button.transform.localScale = Vector2.one + Vector2.one * timer / max_time;
			yield return null;
        }
	}

	public void SaveXP() {
		MainController.Instance.player.hp.CurrentValue = DefaultValues.DefaultHP;
		MainController.Instance.player.hunger.CurrentValue = DefaultValues.DefaultHunger;
		StaticData.XPOnStart = MainController.Instance.total_xp;
		MainController.Instance.player.Uneqip();
		StaticData.Save();
    }

	public void DoubleXP() {
		// Nothing happens unless ShowRewAds reports true.
		if (!Ads.instance.ShowRewAds()) {
			return;
        }
		// This adds the run's XP once more, and hiding the button afterwards allows one use per
		// showing.
		MainController.Instance.AddXP(MainController.Instance.total_xp_this_try);
		level_label.text = MainController.Instance.player_frame.level_label.text;
		xp_label.text = MainController.Instance.total_xp_this_try.ToString();
		double_up_button.SetActive(false);
	}
}
