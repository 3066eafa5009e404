/*
 * A Container that shows a loot object's items and mirrors every add and remove onto ovner.
 * Clicking a slot offers a "Collect" button that moves that item into the player's container, and
 * ActionGetAll moves everything if it fits. While ovner.only_get is set, adds are refused and each
 * removal shrinks max_size on both sides and hides the last slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootableContainer : Container, IMenuWithOptionalButtons {

	public ContainerActionButton action_button1;
	public Loot ovner;
	public Text ovner_name;
	public int ovner_id;

	private Container player_container;

	/// <summary>
	/// Runs the base Init first. player_container must be set before any collect action runs.
	/// </summary>
	public void Init(Container player_container) {
		Init();
		this.player_container = player_container;
    }

	public void HideButtons() {
		action_button1.gameObject.SetActive(false);
    }

	private void ActionGet(int io_id) {
		// The item goes into the player's container first, so a refused add leaves the loot
		// unchanged.
		if (!player_container.Add(io_id)) {
			MessageQueue.Add(new Message("Inventory full"));
			return;
        }
		Remove(io_id);
		Sort();
		action_button1.gameObject.SetActive(false);
	}

	public void ActionGetAll() {
		// The player's batch Add is all or nothing, so a refusal leaves every item in place.
		if (!player_container.Add(container.ToArray())) {
			MessageQueue.Add(new Message("Inventory full"));
			return;
		}
		Remove(container.ToArray());
		container.Clear();
		Sort();
		action_button1.gameObject.SetActive(false);
	}

	public override bool Add(int id) {
		if (ovner.only_get)
			return false;

		bool result = base.Add(id);
		if (result) {
			ovner.Add(id);
        }
		return result;
    }

	public override bool Add(int[] id) {
		if (ovner.only_get)
			return false;

		bool result = base.Add(id);
		if (result) {
			ovner.AddRange(id);
		}
		return result;
	}

	public override void Remove(int id) {
		ovner.Remove(id);
		base.Remove(id);
		if (ovner.only_get) {
			// For example, with max_size 4, removing one item makes it 3 and hides the slot at
			// index 3.
			max_size--;
			ovner.max_size--;
			all_buttons[max_size].transform.parent.gameObject.SetActive(false);
        }
    }

	public override void Remove(int[] id) {
		// Each ID goes through the single-item Remove, so the shrink and the events happen once
		// per ID.
		foreach (int i in id) {
			Remove(i);
        }
    }

	public void Drop() {
		Clear();
		container.Clear();
    }

	public void Fill(int[] ids) {
		// Calling base.Add skips the only_get check and does not write the IDs back into ovner.
		base.Add(ids);
    }

	protected override void SetButton(int index, int io_id) {
		InteractableObject info = IOCollection.GetInfo(io_id);
		buttons[index].Set(info);
		// Sort clears the buttons and calls this again, so the collect listener is re-added after
		// each refresh.
		buttons[index].AddEvent(() => {
			ActionGet(io_id);
		}, action_button1, "Collect");
	}
}
