/*
 * On Start, adds the configured item ids to the player's backpack.
 */
using UnityEngine;

public class StartItemsInBackPack : MonoBehaviour {
    public int[] start_items_ids;

    void Start() {
        var backpack = MainController.Instance.player.backpack;

		backpack.Add(start_items_ids);
    }
}
