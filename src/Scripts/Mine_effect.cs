/*
 * Makes an object an endless mine: each hit plays a sound, and on death its HP is refilled while
 * each drop is offered to the player's backpack.
 */
using UnityEngine;

public class Mine_effect : MonoBehaviour 
{
	public InteractableObject io;


	void Start () 
	{
		io = GetComponent<InteractableObject>();
		io.OnDamageTaken += (InteractableObject obj) => 
		{
			Sounder.Instance.Play("PickStone");
		};

		io.OnDeath += (InteractableObject obj) =>
		{
			MainController.Instance.inter_controller.Hide();
			io.HP = io.MaxHP;
			MainController.Instance.BreackProcess();

			var drop = io.gather_info.drop;
			for (int i = 0; i < drop.Count; i++)
			{
				// A message is queued only for items the backpack accepted.
				if (MainController.Instance.player.backpack.Add(drop[i]))
					MessageQueue.Add(new Message("added", IOCollection.GetInfo(drop[i]).icon));
			}
		};
	}
}
