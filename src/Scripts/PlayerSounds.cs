/*
 * Plays the player's walk, action and hurt sounds through three separate sources, so each kind can
 * sound alongside the others.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour {

	[Header("Clips")]
	public AudioClip walk;
	public AudioClip[] take_damage;

	[System.Serializable]
	public class ActionSounds
	{
		public string ActionName;
		public AudioClip Clip;
	}

	public ActionSounds[] action_sounds;

	[Header("Sources")]
	public AudioSource walk_src;
	public AudioSource action_src;
	public AudioSource take_damage_src;

	void Start()
	{
		walk_src.clip = walk;
	}

	public void PlayAction(string action_name)
	{
		foreach(var a in action_sounds)
		{
			if (a.ActionName == action_name)
			{
				action_src.clip = a.Clip;
				break;
			}
		}
		// If no entry matches action_name, the source plays whatever clip it last held.
		action_src.Play();
	}

	private float speed;
	public float Speed
	{
		get { return speed; }
		set
		{
			speed = value;
			// The walk source's volume follows speed directly, so a speed of 0 silences walking.
			walk_src.volume = speed;
		}
	}

	public void TakeDamage()
	{
		// A hurt sound that is still playing is never cut off; hits during it stay silent.
		if (take_damage_src.isPlaying)
			return;
		// The int overload of Random.Range excludes the upper bound, so every index from 0 to
		// Length-1 can be picked.
		take_damage_src.clip = take_damage[Random.Range(0, take_damage.Length)];
		take_damage_src.Play();
	}
}
