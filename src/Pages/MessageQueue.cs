/*
 * Shows queued messages one at a time on a single panel, through static state that Awake must set
 * before any Add. Add starts the display coroutine only when the queue goes from empty to one
 * entry. The message being shown stays at the head until it is done, so later Adds only queue.
 * Each showing fades in over 0.75 s, holds for msg.time, fades out, dequeues, and starts the next
 * message if one is waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageQueue : MonoBehaviour {

	public Image icon;
	public Text label;
	public Text xp_label;
	public CanvasGroup group;

	private static Queue<Message> queue;
	private static MessageQueue instance;

	public static void Add(Message message) {
		queue.Enqueue(message);
		if (queue.Count == 1) {
			instance.StartCoroutine(instance.Show());
		}
	}

	private void Awake() {
		queue = new Queue<Message>();
		instance = this;
	}

	private IEnumerator Show() {
		Message msg = queue.Peek();
		group.alpha = 0f;
		label.text = Translator.Translate(msg.text);
		icon.sprite = msg.icon;
		icon.enabled = msg.icon != null;
		// An xp of 0 leaves the XP text empty.
		xp_label.text = msg.xp == 0 ? string.Empty : string.Format("+ {0} XP", msg.xp.ToString());
		float timer = 0f;
		float time_to_show = 0.75f;
		while (timer < time_to_show) {
			timer += Time.deltaTime;
			group.alpha = timer / time_to_show;

			yield return null;
		}
		group.alpha = 1f;
		yield return new WaitForSeconds(msg.time);
		// The timer is at least 0.75 here, so the fade-out runs back down from full alpha. Scaled
		// deltaTime stalls both fades while timeScale is 0.
		while (timer > 0f) {
			timer -= Time.deltaTime;
			group.alpha = timer / time_to_show;
			yield return null;
		}
		group.alpha = 0f;
		queue.Dequeue();
		if (queue.Count > 0) {
			StartCoroutine(Show());
		}
	}
}
