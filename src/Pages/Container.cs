/*
 * Keeps a sorted list of integer item IDs, capped at max_size, and mirrors it onto a row of UI
 * buttons. Init must run first: it creates the list and one ContainerButton per entry in
 * all_buttons. Every Add or Remove re-sorts the list, resets every slot below max_size, and calls
 * SetButton for each held ID in order; subclasses override SetButton to fill the slot. Only then
 * does OnValueChanged fire, followed by OnAdd or OnRemove for each ID.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Container : OwerlayWindow {

	/// <summary>
	/// Wraps one slot. An id of 0 marks the slot as empty, which is also what GetItemIOID returns
	/// when nothing matches.
	/// </summary>
	public class ContainerButton {
		public int id;
		public Image icon;
		public Button button;
		public Action<ContainerButton> OnClick;
		private Action default_event;
		private Sprite default_sprite;
		/// <summary>
		/// The slot's own click event object. The constructor assigns it to the Button, so it
		/// replaces the Button's previous onClick listeners.
		/// </summary>
		private Button.ButtonClickedEvent bce_self;

		public ContainerButton(Sprite default_sprite, Action default_event, Button button, Image icon) {
			id = 0;
			this.default_sprite = default_sprite;
			this.default_event = default_event;
			this.button = button;
			this.icon = icon;

			icon.sprite = default_sprite;
			bce_self = new Button.ButtonClickedEvent();
			// With a null default_event no base listener is added, so OnClick is never raised from
			// a click unless AddEvent adds a listener.
			if (default_event != null) {
				bce_self.AddListener(() => {
					default_event();
					if (OnClick != null) {
						OnClick(this);
					}
				});
			}
			button.onClick = bce_self;
		}

		public void Clear() {
			id = 0;
			icon.sprite = default_sprite;
			// This drops the listeners that AddEvent added before re-adding the default one, so
			// per-item actions do not pile up when the container is re-sorted.
			bce_self.RemoveAllListeners();
			if (default_event != null) {
				bce_self.AddListener(() => {
					default_event();
					if (OnClick != null) {
						OnClick(this);
					}
				});
			}
			icon.enabled = false;
		}

		public void Set(InteractableObject io) {
			id = io.ID;
			icon.sprite = io.icon;
			icon.enabled = true;
		}

		/// <summary>
		/// A click opens action_button under action_name. Confirming there runs action and then
		/// default_event. These listeners add up until the next Clear.
		/// </summary>
		public void AddEvent(Action action, ContainerActionButton action_button, string action_name) {
			bce_self.AddListener(() => {
				action_button.Show(action_name, () => {
					action();
					if (default_event != null) {
						default_event();
                    }
				});
			});
		}
	}

	public Action<Container> OnValueChanged;
	public Action<int> OnAdd;
	public Action<int> OnRemove;

	public int max_size;

	public GameObject[] all_buttons;
	public Sprite default_sprite;
	[HideInInspector]
	public ContainerButton[] buttons;

	protected List<int> container;
	protected Action default_button_event;

	public void Init() {
		container = new List<int>();
		buttons = new ContainerButton[all_buttons.Length];
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i] = new ContainerButton(default_sprite, default_button_event, all_buttons[i].GetComponent<Button>(), all_buttons[i].GetComponent<Image>());
		}
		// Only the first max_size buttons are switched on. max_size above all_buttons.Length would
		// throw here.
		for (int i = 0; i < max_size; i++) {
			all_buttons[i].SetActive(true);
		}
	}

	public virtual bool Add(int id) {
		bool result = AddNoSort(id);
		if (!result) return false;
		Sort();
		if (OnValueChanged != null) {
			OnValueChanged(this);
		}
		if (OnAdd != null) {
			OnAdd(id);
		}
		return result;
	}

	private bool AddNoSort(int id) {
		// The container counts as full only when the count is exactly max_size.
		if (container.Count == max_size) {
			return false;
		} else {
			container.Add(id);
			return true;
		}
	}

	public virtual bool Add(int[] id_s) {
		// This batch add is all or nothing. For example, with 3 held and max_size 5, adding 3 IDs
		// gives 6 > 5, so none are added.
		if (container.Count + id_s.Length > max_size) {
			return false;
		}
		container.AddRange(id_s);
		Sort();
		if (OnValueChanged != null) {
			OnValueChanged(this);
		}
		for (int i = 0; i < id_s.Length; i++) {
			if (OnAdd != null) {
				OnAdd(id_s[i]);
			}
		}
		return true;
	}

	public virtual void Remove(int id) {
		// List.Remove drops only the first match. An ID that is not held leaves the list
		// unchanged, but the events below still fire.
		container.Remove(id);
		Sort();
		if (OnValueChanged != null) {
			OnValueChanged(this);
		}
		if (OnRemove != null) {
			OnRemove(id);
		}
	}

	public virtual void Remove(int[] id_s) {
		for (int i = 0; i < id_s.Length; i++) {
			container.Remove(id_s[i]);
		}
		Sort();
		if (OnValueChanged != null) {
			OnValueChanged(this);
		}
		if (OnRemove != null) {
			foreach (int id in id_s) {
				OnRemove(id);
            }
		}
	}

	protected void Sort() {
		container.Sort();
		// The buttons are reset before refilling, so slots past the new count go back to the
		// default sprite with the icon disabled.
		Clear();
		
		for (int i = 0; i < container.Count; i++) {
			SetButton(i, container[i]);
		}
	}

	public virtual void Clear() {
		for (int i = 0; i < max_size; i++) {
			buttons[i].Clear();
		}
	}

	/// <summary>
	/// The base version does nothing, so a plain Container shows no item icons.
	/// </summary>
	protected virtual void SetButton(int index, int io_id) {
		return;
	}

	public int GetItemIOID(GameObject go) {
		// The match goes by index into all_buttons, so buttons[i] must keep matching
		// all_buttons[i], as Init builds them.
		for (int i = 0; i < buttons.Length; i++) {
			if (go == all_buttons[i]) {
				return buttons[i].id;
			}
		}
		return 0;
	}

	public override void Close() {
		gameObject.SetActive(false);
		opened = false;
		base.Close();
	}

	public override void Open() {
		gameObject.SetActive(true);
		// All parents are hidden first and then the first max_size are shown, so slots beyond a
		// shrunken max_size stay hidden.
		for (int i = 0; i < all_buttons.Length; i++) {
			all_buttons[i].transform.parent.gameObject.SetActive(false);
        }
		for (int i = 0; i < max_size; i++) {
			all_buttons[i].transform.parent.gameObject.SetActive(true);
		}
		opened = true;
		base.Open();
	}

	/// <summary>
	/// Returns the live list itself. Changes made through it skip sorting, button refresh and
	/// events.
	/// </summary>
	public List<int> GetContainer() {
		return container;
    }

	public ContainerButton[] GetContainerButtons() {
		return buttons;
    }
}
