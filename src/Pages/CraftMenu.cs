/*
 * Lists craft cards for a set of recipes and keeps their availability in step with the player's
 * backpack. Init must run before Show, because it stores the backpack, creates active_cards, and
 * subscribes to backpack changes and card clicks. On a click outside the cooldown, the handler
 * does the following in order: swaps the recipe's components for its result in the backpack, flies
 * the result icon toward fly_target, queues a message, plays a sound, restarts the cooldown,
 * raises OnCraft and, for an authenticated user, increments an achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class CraftMenu : OwerlayWindow {

	public float fly_speed = 1f;
	public float craft_cd = 0.5f;
	public float cell_height;

	public List<CraftCard> craft_cards;
	public int[] default_craft_recipes;

	public RectTransform parent;
	public RectTransform fly_icon;
	public RectTransform fly_target;
	private Container player_backpack;
	private List<CraftCard> active_cards;

	private float current_craft_cd;
	private object object_lock = new object();

	public event System.Action<CraftRecipe> OnCraft;

	public void Init(Container player_backpack) {
		this.player_backpack = player_backpack;
		active_cards = new List<CraftCard>();

		// Calling Init a second time would add a second subscription, so Validate would run twice
		// per change.
		this.player_backpack.OnValueChanged += (Container sender) => { Validate(); };
		for (int i = 0; i < craft_cards.Count; i++) {
			craft_cards[i].OnClick += OnCardClick;
        }
    }

	public void Show(CraftRecipe[] craft_recipes) {
		active_cards.Clear();
		// There must be no more recipes than craft_cards, or this indexes past the list.
		for (int i = 0; i < craft_recipes.Length; i++) {
			craft_cards[i].Set(craft_recipes[i]);
			craft_cards[i].gameObject.SetActive(true);
			active_cards.Add(craft_cards[i]);
		}
		// The height is n * (cell_height + spacing). For example, 4 recipes with cell 100 and
		// spacing 10 give 440.
		parent.sizeDelta = new Vector2(parent.sizeDelta.x, cell_height * craft_recipes.Length + craft_recipes.Length * parent.GetComponent<VerticalLayoutGroup>().spacing);

		for (int i = craft_recipes.Length; i < craft_cards.Count; i++) {
			craft_cards[i].gameObject.SetActive(false);
        }

		Validate();

		gameObject.SetActive(true);
		Open();
	}

	private void Validate() {
		for (int i = 0; i < active_cards.Count; i++) {
			active_cards[i].Validate(player_backpack);
			if (active_cards[i].EnableToCraft) {
				// Each craftable card is moved to the top, so craftable cards end up above the
				// others, in reverse list order.
				active_cards[i].transform.SetSiblingIndex(0);
			}
		}
	}

	private void Update() {
		// The timer counts up to craft_cd and stops there. It starts at 0, so crafting stays
		// locked for the first craft_cd seconds of updates. Update only runs while the object is
		// active.
		if (current_craft_cd < craft_cd) {
			current_craft_cd += Time.deltaTime;
		}
	}

	private bool CraftLocked { get { return current_craft_cd < craft_cd; } }

	private void StartCooldown() {
		current_craft_cd = 0f;
	}

	public bool Opened { get { return gameObject.activeSelf; } }

	public override void Close() {
		gameObject.SetActive(false);
		fly_icon.gameObject.SetActive(false);
		base.Close();
	}

	public CraftCard GetCardWithRecipeID(int recipe_id) {
		for (int i = 0; i < active_cards.Count; i++) {
			if (active_cards[i].Recipe.ID == recipe_id) {
				return active_cards[i];
			}
		}
		return null;
    }

	private void OnCardClick(CraftCard card) {
		// This handler does not re-check EnableToCraft. It relies on Validate having made the
		// button non-interactable when components are missing.
		if (CraftLocked) {
			return;
        }

		// Components are removed before the result is added, which frees slots. For example, a
		// full backpack with two components still has room for the result.
		player_backpack.Remove(card.Recipe.components_id);
		player_backpack.Add(card.Recipe.result_item_id);

		Validate();

		fly_icon.GetComponent<Image>().sprite = card.icon.sprite;
		fly_icon.position = card.transform.position;
		fly_icon.gameObject.SetActive(true);
		MessageQueue.Add(new Message("Crafted", card.icon.sprite, card.Recipe.reward));

		// Any earlier flight is stopped, so only one coroutine moves fly_icon at a time.
		StopAllCoroutines();
		StartCoroutine("crt_Fly");

		Sounder.Instance.Play("Craft");

		StartCooldown();

		if (OnCraft != null) {
			OnCraft(card.Recipe);
		}

		if (Social.localUser.authenticated) {
			PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID", 1, (bool success) => { });
        }
    }

	public void ShowDefaultCraftMenu() {
		Show(IOCollection.GetRecipe(default_craft_recipes));
    }

	public void ShowDefaultCraftMenuOrClose() {
		if (gameObject.activeSelf) {
			Close();
		} else {
			Show(IOCollection.GetRecipe(default_craft_recipes));
		}
	}

	public IEnumerator crt_Fly() {
		// Each frame covers fly_speed * deltaTime of the remaining gap. For example, at speed 1
		// and 60 fps that is about 1.7% per frame. The loop ends once the distance is no larger
		// than that same factor.
		while (Vector2.Distance(fly_icon.position, fly_target.position) > fly_speed * Time.deltaTime) {
			fly_icon.position = Vector3.Lerp(fly_icon.position, fly_target.position, fly_speed * Time.deltaTime);

			yield return null;
		}
		fly_icon.gameObject.SetActive(false);
	}
}

[System.Serializable]
public class CraftRecipe {
	public int ID;
	public int result_item_id;
	public int[] components_id;
	public int reward;
}
