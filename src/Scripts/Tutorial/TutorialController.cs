/*
 * Runs the tutorial as a sequence of TutorialState steps. TutorialController.Init links each
 * state's completion to advancing the sequence and its progress to updating the on-screen count,
 * then starts the first state. StartState highlights objects through ObjectHighlight and
 * subscribes counters to the game events chosen by type; each matching event lowers count.
 * FinishState removes those same subscriptions, queues "Completed!", clears highlights and raises
 * OnStateCompleted. All text goes through TutorialMessage as queued actions.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

namespace Tutorial
{
	/// <summary>
	/// Attaches a highlight component to one object: a rotating bubble for UI, or a green
	/// HighlightScript for scene objects. effect remembers the component so UnHighlight can remove
	/// it.
	/// </summary>
	[System.Serializable]
	public class ObjectHighlight
	{
		public GameObject object_to_highlight;
		public bool is_2d;
		MonoBehaviour effect;

		public void Highlight()
		{
			if (is_2d)
			{
				var b = object_to_highlight.AddComponent<BubbleHighlight>();
				effect = b;
				b.Draw();
			}
			else
			{
				var s = object_to_highlight.AddComponent<HighlightScript>();
				effect = s;
				s.my_color = Color.green;
				s.min_value = 8;
				s.max_value = 11;
				s.anti_speed = 200;
				s.Draw();
			}
		}

		public void UnHighlight()
		{
			// Destroying a BubbleHighlight also removes its bubble image through its OnDestroy.
			if (effect != null)
				GameObject.Destroy(effect);
		}
	}


	/// <summary>
	/// One tutorial step; count is the number of matching events still needed, and max_count is its
	/// starting value.
	/// </summary>
	[System.Serializable]
	public class TutorialState 
	{
		public System.Action OnProgress;

		public string message;
		public int id;
		public List<ObjectHighlight> objects_to_highlight;
		public System.Action OnStateCompleted;
		public TutorType type;
		public int item_to_complete;

		public int count;
		[HideInInspector]
		public int max_count;

		public void StartState()
		{
			// Stores the starting count so the progress handler can find that number in the
			// message text.
			max_count = count;

			foreach (var o in objects_to_highlight)
				o.Highlight();

			// Highlights matching objects that already exist in the scene.
			if (type == TutorType.Consume 
				|| type == TutorType.Eqip 
				|| type == TutorType.Gather
				|| type == TutorType.Wear
				|| type == TutorType.Sleep)
			{
				HighlightObjectsOnScene(item_to_complete);
			}

			if (type == TutorType.Kill)
			{
				SpawnTutorialWolf();
			}

			if (type == TutorType.Wear
				|| type == TutorType.Eqip
				|| type == TutorType.Sleep)
			{
				// Objects with the target ID that are built later get highlighted too.
				MainController.Instance.io_collection.OnBuild += HighlightNewObject;
			}

			if (type == TutorType.Craft)
			{
				// Covers a menu that is already open when the state starts.
				if (MainController.Instance.craft_menu.Opened)
					HighlightCraftCard(MainController.Instance.craft_menu);

				MainController.Instance.craft_menu.OnOpen += HighlightCraftCard;
				MainController.Instance.craft_menu.OnClose += UnHighlightCraftCard;
			}

			if (type == TutorType.Eqip || type == TutorType.Consume || type == TutorType.Build)
			{
				HighlightBackpackSlot(MainController.Instance.player.backpack);
				MainController.Instance.player.backpack.OnValueChanged += HighlightBackpackSlot;
			}

			if (type == TutorType.Eqip || type == TutorType.Consume)
			{
				MainController.Instance.player.backpack.OnButtonActivated += HighlightBackpackButton;
				MainController.Instance.player.backpack.OnButtonHide += UnHighlightBackpackButton;
			}

			// Exactly one counter per type is subscribed here. FinishState must remove the same
			// set, or the handlers stay attached after the state ends.
			if (type == TutorType.Wear)
			{
				MainController.Instance.player.backpack.OnAdd += CheckProgressCompare;
			}
			if (type == TutorType.Craft)
			{
				MainController.Instance.craft_menu.OnCraft += CheckProgressCraft;
			}
			if (type == TutorType.Eqip)
			{
				MainController.Instance.player.OnEqip += CheckProgressCompare;
			}
			if (type == TutorType.Gather)
			{
				MainController.Instance.OnGather += CheckProgressCompare;
			}
			if (type == TutorType.Build)
			{
				MainController.Instance.io_collection.OnBuild += CheckProgressCompareIO;
			}
			if (type == TutorType.Consume)
			{
				MainController.Instance.player.OnConsume += CheckProgressCompare;
			}
			if (type == TutorType.Kill)
			{
				MainController.Instance.player.OnKill += CheckProgressCompare;
			}
			if (type == TutorType.Sleep)
			{
				// Sleep ends the state on the first sleep event, whatever count holds.
				MainController.Instance.OnSleep += FinishState;
			}
		}

		public void ShowMessage(int value)
		{
			// Example: message "Chop 3 trees", count 3, value 2 gives "Chop 2 trees"; every
			// occurrence of the old number's digits is replaced, not only the counter.
			var msg = message.Replace(count.ToString(), value.ToString());
			count = value;
			// Craft states show the recipe result's icon; other states show item_to_complete's
			// icon when it is positive, and no icon otherwise.
			if (type == TutorType.Craft)
			{
				TutorialMessage.Instance.AddAction(() => TutorialMessage.Instance.Show(
					IOCollection.GetInfo(IOCollection.GetRecipe(item_to_complete).result_item_id).icon,
					msg));
			}
			else if (item_to_complete > 0)
			{
				TutorialMessage.Instance.AddAction(() => TutorialMessage.Instance.Show(
					IOCollection.GetInfo(item_to_complete).icon,
					msg));
			}
			else
			{
				TutorialMessage.Instance.AddAction(() => TutorialMessage.Instance.Show(null, msg));
			}
		}

		public void FinishState()
		{
			// Mirrors StartState's subscriptions one for one.
			if (type == TutorType.Wear
				|| type == TutorType.Eqip
				|| type == TutorType.Sleep)
			{
				MainController.Instance.io_collection.OnBuild -= HighlightNewObject;
			}

			if (type == TutorType.Craft)
			{
				MainController.Instance.craft_menu.OnOpen -= HighlightCraftCard;
				MainController.Instance.craft_menu.OnClose -= UnHighlightCraftCard;
			}

			if (type == TutorType.Eqip || type == TutorType.Consume || type == TutorType.Build)
			{
				MainController.Instance.player.backpack.OnValueChanged -= HighlightBackpackSlot;
			}

			if (type == TutorType.Eqip || type == TutorType.Consume)
			{
				MainController.Instance.player.backpack.OnButtonActivated -= HighlightBackpackButton;
				MainController.Instance.player.backpack.OnButtonHide -= UnHighlightBackpackButton;
			}

			if (type == TutorType.Wear)
			{
				MainController.Instance.player.backpack.OnAdd -= CheckProgressCompare;
			}
			if (type == TutorType.Craft)
			{
				MainController.Instance.craft_menu.OnCraft -= CheckProgressCraft;
			}
			if (type == TutorType.Eqip)
			{
				MainController.Instance.player.OnEqip -= CheckProgressCompare;
			}
			if (type == TutorType.Gather)
			{
				MainController.Instance.OnGather -= CheckProgressCompare;
			}
			if (type == TutorType.Build)
			{
				MainController.Instance.io_collection.OnBuild -= CheckProgressCompareIO;
			}
			if (type == TutorType.Consume)
			{
				MainController.Instance.player.OnConsume -= CheckProgressCompare;
			}
			if (type == TutorType.Kill)
			{
				MainController.Instance.player.OnKill -= CheckProgressCompare;
			}
			if (type == TutorType.Sleep)
			{
				MainController.Instance.OnSleep -= FinishState;
			}
			// Queued behind any pending messages, followed by hiding the box.
			TutorialMessage.Instance.AddAction(() => TutorialMessage.Instance.SwapText("Completed!", null));
			TutorialMessage.Instance.AddAction(() => TutorialMessage.Instance.Hide());
			
			foreach (var o in objects_to_highlight)
				o.UnHighlight();
			
			// Raised last, so the controller starts the next state only after this one is cleaned
			// up.
			if (OnStateCompleted != null)
				OnStateCompleted();
		}

		void CheckProgressCompare(int id)
		{
			// An item_to_complete of zero or less accepts any id. With count 3, the first two
			// matches give 2 and 1 and raise OnProgress; the third reaches 0 and finishes the
			// state.
			if (item_to_complete == id || item_to_complete <= 0)
			{
				--count;
				if (count <= 0)
				{
					FinishState();
				}
				else if (OnProgress != null)
					OnProgress();
			}
		}

		void CheckProgressCompareIO(InteractableObject io)
		{
			// Unlike CheckProgressCompare, this needs an exact ID match.
			if (item_to_complete == io.ID)
			{
				--count;
				if (count <= 0)
				{
					FinishState();
				}
				else if (OnProgress != null)
					OnProgress();
			}
		}

		void CheckProgressCraft(CraftRecipe recipe)
		{
			if (item_to_complete == recipe.ID)
			{
				--count;
				if (count <= 0)
				{
					FinishState();
				}
				else if (OnProgress != null)
					OnProgress();
			}
		}

		void HighlightObjectsOnScene(int id)
		{
			// Each found object is compared with item_to_complete.
			var objects = GameObject.FindObjectsOfType<InteractableObject>();
			foreach (var obj in objects)
			{
				if (obj.ID == item_to_complete)
					HighlightNewObject(obj);
			}
		}

		void HighlightNewObject(InteractableObject sender)
		{
			if (sender.ID != item_to_complete)
				return;

			var h = new ObjectHighlight(){object_to_highlight = sender.gameObject, is_2d = false};
			// Kept in the list so FinishState clears it with the rest.
			objects_to_highlight.Add(h);
			h.Highlight();
		}

		void UnHighlightBackpackButton(ContainerActionButton sender)
		{
			var bubble = sender.gameObject.GetComponent<BubbleHighlight>();
			if (bubble != null)
				bubble.Destroy();
		}

		void HighlightBackpackButton(ContainerActionButton sender)
		{
			var bubble = sender.gameObject.GetComponent<BubbleHighlight>();
			if ((sender.action_name == "Consume" && type == TutorType.Consume)
				|| (sender.action_name == "Eqip" && type == TutorType.Eqip))
			{
				var h = new ObjectHighlight();
				h.object_to_highlight = sender.gameObject;
				h.is_2d = true;
				h.Highlight();
				bubble = h.object_to_highlight.GetComponent<BubbleHighlight>();
				// The bubble is moved to the button's parent as its first child, so it draws
				// behind the button and its siblings; the component on the button still spins it.
				bubble.bubble.SetParent(sender.transform.parent);
				bubble.bubble.SetAsFirstSibling();
				objects_to_highlight.Add(h);
			}
			else
			{
				// Buttons for other actions lose any bubble.
				if (bubble != null)
					bubble.Destroy();
			}
		}

		void HighlightBackpackSlot(Container sender)
		{
			var slots = sender.GetContainerButtons();
			// Existing bubbles are collected before new ones are added and destroyed afterwards,
			// so each backpack change replaces the old slot highlights with fresh ones.
			var bubbles = sender.GetComponentsInChildren<BubbleHighlight>();
			for (int i = 0; i < slots.Length; i++)
			{
				var parent = slots[i].icon.transform.parent;
				if (slots[i].id == item_to_complete)
				{
					var h = new ObjectHighlight(){object_to_highlight = parent.gameObject, is_2d = true};
					h.Highlight();
					objects_to_highlight.Add(h);
				}
			}
			for (int i = 0; i < bubbles.Length; i++)
				bubbles[i].Destroy();
		}

		void HighlightCraftCard(OwerlayWindow sender)
		{
			var card = (sender as CraftMenu).GetCardWithRecipeID(item_to_complete);
			if (card == null)
				return;
			var h = new ObjectHighlight(){is_2d = true, object_to_highlight = card.gameObject};
			h.Highlight();

			var rTrans = h.object_to_highlight.GetComponent<BubbleHighlight>().bubble as RectTransform;
			// Shifts the bubble 55 units left, and index 0 draws it behind the card's content.
			rTrans.anchoredPosition -= Vector2.right * 55;
			rTrans.SetSiblingIndex(0);

			objects_to_highlight.Add(h);
		}

		void UnHighlightCraftCard(OwerlayWindow sender)
		{
			var card = (sender as CraftMenu).GetCardWithRecipeID(item_to_complete);
			if (card == null)
				return;
			var bubble = card.GetComponent<BubbleHighlight>();
			if (bubble == null)
				return;

			// Removes the first entry that is null or targets the card; bubble.gameObject is the
			// card itself, since the component sits on it.
			for (int i = 0; i < objects_to_highlight.Count; i++)
			{
				if (objects_to_highlight[i] == null 
					|| objects_to_highlight[i].object_to_highlight == bubble.gameObject)
				{
					objects_to_highlight.RemoveAt(i);
					break;
				}
			}

			// Destroying the component also removes its bubble image through OnDestroy.
			if (bubble != null)
				GameObject.Destroy(bubble);
		}

		void SpawnTutorialWolf()
		{
			// Spawns a weakened wolf 10 units toward world -Z from the player: 0.7 scale, 5 HP and
			// 2 damage. An infinite find distance makes it always chase, and it is forced visible.
			var loaded_go = Resources.Load<GameObject>("Enemies/Wolf");
			var wolf = GameObject.Instantiate(loaded_go).GetComponent<Enemy>();
			wolf.Init(MainController.Instance.player.transform);
			wolf.target_find_distance = float.PositiveInfinity;
			wolf.transform.position = MainController.Instance.player.transform.position + Vector3.back * 10;
			wolf.BehaviourActivated = true;
			wolf.transform.localScale = wolf.transform.localScale * 0.7f;
			wolf.attack_damage = 2.0f;
			wolf.max_hp = 5;
			wolf.current_hp = 5;
			wolf.GetComponentInChildren<NPCDestructor>(true).block_invisible = false;
			wolf.Visible = true;
			wolf.Name = Translator.Translate("Small wolf");
		}
	}

	/// <summary>
	/// Steps through states in order; the current_state set in the inspector picks the first one.
	/// </summary>
	public class TutorialController : MonoBehaviour 
	{
		public TutorialMessage messager;
		public int current_state;
		public List<TutorialState> states;
		
		public void Init()
		{
			messager.Init();
			// The pre-decrement makes NextState's increment land on the starting index: 0 becomes
			// -1, then 0 again. The first state's message is not shown here, only on later
			// advances.
			current_state--;
			foreach (var s in states)
			{
				s.OnStateCompleted += NextStateWithMessage;
				s.OnProgress += () =>
				{
					messager.AddAction(() =>
					{
						// Example: message "Kill 3 wolves", max_count 3, count 2 gives "Kill 2
						// wolves". count is read when the queued action runs, and text without the
						// starting number is left alone.
						if (s.message.Contains(s.max_count.ToString()))
						{
							messager.SwapText(s.message.Replace(s.max_count.ToString(), s.count.ToString()));
						}
					});
				};
			}
			NextState();
		}

		[ContextMenu("next")]
		public void NextStateWithMessage()
		{
			NextState();
			// This guard skips ShowMessage once NextState has ended the tutorial.
			if (current_state < states.Count)
				states[current_state].ShowMessage(states[current_state].count);
		}

		void NextState()
		{			
			current_state++;
			// Past the last state, it reports achievement progress if signed in, queues the
			// closing messages and deactivates the controller.
			if (current_state >= states.Count)
			{
				if(Social.localUser.authenticated)
				{
					Social.ReportProgress("ACHIEVEMENT_ID", 100.0f, (bool success) =>
						{
						});
				}

				messager.AddAction(() => messager.Hide()); 

				messager.AddAction(() => messager.Show(null, "Tutorial completed!")); 
				messager.AddAction(() => messager.Wait(3.0f)); 
				messager.AddAction(() => messager.SwapText("Survive at island! Good luck!")); 
				messager.AddAction(() => messager.Wait(4.0f)); 
				messager.AddAction(() => messager.Hide()); 
				gameObject.SetActive(false);
			}
			else
				states[current_state].StartState();
			
		}
	}
}
