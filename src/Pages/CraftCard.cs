/*
 * Shows one recipe as a card: Set fills in the result's icon, translated name and one icon per
 * component, and sizes the component row to fit. Validate checks the recipe against the backpack's
 * contents and dims both the whole card and each missing component. A click routed to OnCraft
 * raises OnClick, which the craft menu handles. Set must run before Validate, because Validate
 * reads the stored recipe.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CraftCard : MonoBehaviour {

	public Image icon;
	public Text name;

	public float component_width;
	public HorizontalLayoutGroup component_parent;
	public Image[] component_icons;

	private CraftRecipe recipe;
	private bool enable_to_craft;
	private CanvasGroup canvas_group;
	private Button self_button;

	public event System.Action<CraftCard> OnClick;

	public void Set(CraftRecipe recipe) {
		this.recipe = recipe;

		InteractableObject info = IOCollection.GetInfo(recipe.result_item_id);
		icon.sprite = info.icon;
		name.text = Translator.Translate(info.io_name);

		HideComponents();

		RectTransform components_rect = component_parent.transform as RectTransform;
		float x = components_rect.anchoredPosition.x;
		// The width is n * component_width + spacing * (n - 1). For example, 3 components of width
		// 40 with spacing 5 give 130.
		components_rect.sizeDelta = new Vector2(recipe.components_id.Length * component_width + component_parent.spacing * (recipe.components_id.Length - 1), components_rect.sizeDelta.y);
		components_rect.anchoredPosition = new Vector2(x, components_rect.anchoredPosition.y);

		// component_icons needs at least as many entries as the recipe has components.
		for (int i = 0; i < recipe.components_id.Length; i++) {
			component_icons[i].sprite = IOCollection.GetInfo(recipe.components_id[i]).icon;
			component_icons[i].gameObject.SetActive(true);
		}
	}

	public void Validate(Container player_backpack) {
		if (canvas_group == null) {
			canvas_group = GetComponent<CanvasGroup>();
		}
		if (self_button == null) {
			self_button = GetComponent<Button>();
		}

		List<int> container = player_backpack.GetContainer();
		List<bool> is_exists = new List<bool>();
		List<KeyValuePair<int, int>> id_cnt = new List<KeyValuePair<int, int>>();

		// Adjacent equal IDs are grouped into (id, count) pairs. For example, [5,5,7] becomes
		// (5,2),(7,1), while [5,7,5] becomes (5,1),(7,1),(5,1).
		for (int i = 0; i < recipe.components_id.Length; i++) {
			if (i != 0 && recipe.components_id[i] == recipe.components_id[i - 1]) {
				id_cnt[id_cnt.Count - 1] = new KeyValuePair<int, int>(id_cnt[id_cnt.Count - 1].Key, id_cnt[id_cnt.Count - 1].Value + 1);
			} else {
				id_cnt.Add(new KeyValuePair<int, int>(recipe.components_id[i], 1));
            }
        }

		// Each group adds one flag per needed copy, and copy j counts as present when the backpack
		// holds more than j of that ID. For example, needing two of ID 5 while holding one gives
		// [true,false].
		for (int i = 0; i < id_cnt.Count; i++) {
			List<int> search = container.FindAll((int obj) => { return obj == id_cnt[i].Key; });
			for (int j = 0; j < id_cnt[i].Value; j++) {
				is_exists.Add(j < search.Count);
			}
		}

		// The card is craftable only if every flag is true. An empty recipe yields no flags and so
		// counts as craftable.
		enable_to_craft = !is_exists.Contains(false);

		self_button.interactable = enable_to_craft;
		canvas_group.alpha = enable_to_craft ? 1f : 0.3f;

		// The flags follow recipe order with one per component, so flag i matches
		// component_icons[i]. Each icon needs a CanvasGroup.
		for (int i = 0; i < is_exists.Count; i++) {
			component_icons[i].GetComponent<CanvasGroup>().alpha = is_exists[i] ? 1f : 0.3f;
        }
	}

	private void HideComponents() {
		for (int i = 0; i < component_icons.Length; i++) {
			component_icons[i].gameObject.SetActive(false);
        }
    }

    public bool EnableToCraft { get { return enable_to_craft; } }

	public CraftRecipe Recipe { get { return recipe; } }

	public void OnCraft() {
		if (OnClick != null) {
			OnClick(this);
        }
    }
}
