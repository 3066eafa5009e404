/*
 * Runs a tutorial popup as a chain of queued steps animated with DOTween. AddAction runs an action
 * immediately when no step is animating and otherwise queues it. Show, Wait, Hide and both
 * SwapText overloads set in_action and, when their final tween completes, clear it and run the
 * next queued action, so steps play one after another. Init sets the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialMessage : MonoBehaviour {

	public float animation_time = 0.6f;
	public float show_time = 2f;

	public Image icon;
	public Text label;
	public CanvasGroup group;
	public Transform show_position;

	public static TutorialMessage Instance;
	private Queue<Action> action_queue;

	private bool in_action;

	public void Init() {
		Instance = this;
	}

	/// <summary>
	/// The popup fades to 0.75 over twice animation_time while scaling up to 1.25 and back, then
	/// drifts to local zero over show_time. With the defaults of 0.6 and 2, the next step starts
	/// after 3.2 s.
	/// </summary>
	public void Show(Sprite image, string message) {
		in_action = true;
		icon.enabled = image != null;
		icon.sprite = image;
		label.text = Translator.Translate(message);

		transform.position = show_position.position;
		group.DOFade(0.75f, animation_time * 2f);

		transform.DOScale(Vector3.one * 1.25f, animation_time).OnComplete(() => {
			transform.DOScale(Vector3.one, animation_time).OnComplete(() => {
				transform.DOLocalMove(Vector3.zero, show_time).SetEase(Ease.InSine).OnComplete(() => {
					in_action = false;
					if (action_queue != null && action_queue.Count > 0) {
						action_queue.Dequeue()();
                    }
				});
			});
		});
	}

	public void Wait(float time) {
		in_action = true;
		// Tweening alpha to its current value leaves nothing visible and only waits for the given
		// time.
		group.DOFade(group.alpha, time).OnComplete(() => {
			in_action = false;
			if (action_queue != null && action_queue.Count > 0) {
				action_queue.Dequeue()();
            }
		});
	}

	public void Hide() {
		in_action = true;
		transform.DOLocalMoveY(50f, animation_time);
		group.DOFade(0f, animation_time).OnComplete(() => {
			in_action = false;
			if (action_queue != null && action_queue.Count > 0) {
				action_queue.Dequeue()();
            }
		});
	}

	public void SwapText(string new_text, Sprite image) {
		in_action = true;
		// The icon fade runs alongside the label fade, but only the label chain releases the
		// queue.
		icon.DOFade(0f, animation_time).OnComplete(() => {
			icon.sprite = image;
			icon.DOFade(1f, animation_time);
			icon.enabled = image != null;
		});
		label.DOFade(0f, animation_time).OnComplete(() => {
			label.text = Translator.Translate(new_text);
			label.DOFade(1f, animation_time).OnComplete(() => {
				in_action = false;
				if (action_queue != null && action_queue.Count > 0) {
					action_queue.Dequeue()();
                }
			});
		});
	}

	public void SwapText(string new_text) {
		in_action = true;
		label.DOFade(0f, animation_time).OnComplete(() => {
			label.text = Translator.Translate(new_text);
			label.DOFade(1f, animation_time).OnComplete(() => {
				in_action = false;
				if (action_queue != null && action_queue.Count > 0) {
					action_queue.Dequeue()();
                }
			});
		});
	}

	public void CastSequence(Queue<Action> action_stack) {
		while (action_stack.Count > 0) AddAction(action_stack.Dequeue());
	}

	/// <summary>
	/// True while actions are waiting. The step currently running does not count.
	/// </summary>
	public bool InQueue { get { return action_queue != null && action_queue.Count != 0; } }

	public void AddAction(Action action) {
		if (action_queue == null) {
			action_queue = new Queue<Action>();
		}
		action_queue.Enqueue(action);
		// This dequeues the head, which may be an older action than the one just added, so order
		// stays first in, first out. An action that starts no tween leaves in_action false, and
		// the queue then waits for the next AddAction.
		if (!in_action) {
			action_queue.Dequeue()();
		}
	}
}
