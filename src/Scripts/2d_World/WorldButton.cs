/*
 * Turns a sprite with a 2D collider into a clickable button: a press raises OnDown or
 * OnDownWhenLocked, and a release over the collider raises OnUp or OnUpWhenLocked, depending on
 * the lock flag. While unlocked and Animate is set, the sprite tints gray on press and back to
 * white on release; Lock and Unlock set the tint directly.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class WorldButton : MonoBehaviour
{
	public event Action<WorldButton> OnDown=null;
	public event Action<WorldButton> OnUp = null;
	public event Action<WorldButton> OnUpWhenLocked = null;
	public event Action<WorldButton> OnDownWhenLocked = null;
	[HideInInspector]
	public string hint;
	[HideInInspector]
	public int index;
	public bool Animate = true;
	private SpriteRenderer sr;

	private void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
	}

	private void OnMouseUpAsButton()
	{
		if (Animate && !locked)
		{
			sr.color = Color.white;
		}	
		if (locked)
		{
			if (OnUpWhenLocked!=null)
				OnUpWhenLocked(this);
		}
		else {
			if (OnUp != null)
				OnUp(this);
		}
	}

	private void OnMouseDown()
	{
		if (Animate && !locked)
		{
			sr.color = Color.gray;
		}
		if (locked)
		{
			if (OnDownWhenLocked != null)
				OnDownWhenLocked(this);
		}
		else
		{
			if (OnDown != null)
				OnDown(this);
		}
	}

	/// <summary>
	/// Resets the tint also for a release outside the collider, where OnMouseUpAsButton does not
	/// fire.
	/// </summary>
	private void OnMouseUp()
	{
		if (Animate && !locked)
		{
			sr.color = Color.white;
		}
	}

	bool locked = false;
	public bool Locked { get { return locked; } }

	public void Lock()
	{
		sr.color = Color.gray;
		locked = true;
	}

	public void Unlock()
	{
		sr.color = Color.white;
		locked = false;
	}

}
