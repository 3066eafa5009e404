/*
 * Backpack window built on Container. Each item slot gets a Drop action on the first action button
 * and an Eqip or Consume action on the second, depending on the item's info. Clicking a slot tints
 * its background orange and remembers it, and any action or HideButtons turns it white again. Each
 * action removes the item from the container, applies its effect and re-sorts. While the window is
 * enabled, WindowController.Serch stays true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerContainer : Container, IMenuWithOptionalButtons {

    public Action<ContainerActionButton> OnButtonActivated;
    public Action<ContainerActionButton> OnButtonHide;
    public ContainerActionButton action_button1, action_button2;
    public Transform owner;

    private Image selected_button;
    private object object_lock = new object();

	/// <summary>
	/// Forwards show and hide of both action buttons to this window's callbacks, so listeners hear
	/// about either button through one event.
	/// </summary>
	public void Init() {
        action_button1.OnShow += (obj)  => {
            if (OnButtonActivated != null) OnButtonActivated(obj);
        };
        action_button2.OnShow += (obj) => {
            if (OnButtonActivated != null) OnButtonActivated(obj);
        };
        action_button1.OnHide += (obj) => {
			if (OnButtonHide != null) OnButtonHide(obj);
		};
        action_button2.OnHide += (obj) => {
			if (OnButtonHide != null) OnButtonHide(obj);
		};

        default_button_event = HideButtons;
        base.Init();

        foreach (var button in buttons) {
            button.OnClick += (obj) => {
                // The tinted Image is the parent of the slot's icon, which is the slot background.
                var slot_image = obj.icon.transform.parent.GetComponent<Image>();
                slot_image.color = new Color(1, 0.5f, 0);
                selected_button = slot_image;
            };
        }
	}

    protected override void SetButton(int index, int io_id) {

        var inf = IOCollection.GetInfo(io_id);
        buttons[index].Set(inf);

        buttons[index].AddEvent(() => {
            ActionDrop(io_id);
        }, action_button1, "Drop");

        // An item that is both equipable and consumable registers two events on action_button2.
        if (inf.is_eqipable) {
            buttons[index].AddEvent(() => {
                ActionEqip(io_id);
            }, action_button2, "Eqip");
        }
        if (inf.is_consumable) {
			buttons[index].AddEvent(() => {
				ActionConsume(io_id);
			}, action_button2, "Consume");
        }
    }

    /// <summary>
    /// Reads the GameObject's own active flag, not whether its parents are active.
    /// </summary>
    public bool Opened {
        get {
            return gameObject.activeSelf;
        }
    }

    private void ActionDrop(int io_id) {
        if (selected_button != null) selected_button.color = Color.white;
        container.Remove(io_id);
        // The dropped item is rebuilt in the world at the owner's position plus an offset from
        // Aux.RndXZCircle(1).
        IOCollection.Build(io_id, owner.position + Aux.RndXZCircle(1));
        Sort();
    }

    private void ActionEqip(int io_id) {
        if (selected_button != null) selected_button.color = Color.white;
        container.Remove(io_id);
        var item = IOCollection.GetInfo(io_id);
        // The item info replaces whatever the player had equipped.
        MainController.Instance.player.EquipedItem = item;
        Sort();
    }

    private void ActionConsume(int io_id) {
        if (selected_button != null) selected_button.color = Color.white;
        container.Remove(io_id);
        var item = IOCollection.GetInfo(io_id);
        MainController.Instance.player.Consume(item);
        Sounder.Instance.Play("PlayerEating");
        Sort();
    }

    /// <summary>
    /// Serch follows the window's active state: true on enable and false on disable.
    /// </summary>
    void OnEnable() {
        WindowController.Serch = true;
    }

    void OnDisable() {
        WindowController.Serch = false;
    }

    public void HideButtons() {
        if (selected_button != null) selected_button.color = Color.white;
        action_button1.Hide();
        action_button2.Hide();
    }
}
