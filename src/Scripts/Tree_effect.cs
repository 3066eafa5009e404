/*
 * A tree that falls when destroyed. A standing tree gets chop sounds and scatters its drops around
 * itself on death. A destroyed one is rotated by add_rotation, and FixedUpdate shakes the camera
 * and plays a fall sound once its top nears ground.
 */
using UnityEngine;

public class Tree_effect : IODestructor 
{
	public Vector3 add_rotation;
	public LayerMask ground_mask;

	protected override void Start()
	{
		base.Start();

		if (destroyed)
			transform.Rotate(add_rotation);
		else
		{
			io.OnDamageTaken += (InteractableObject obj) =>
			{
				Sounder.Instance.Play("WoodChop");
			};

			io.OnDeath += (InteractableObject obj) => 
			{
				var drop = obj.gather_info.drop;
				for (int i = 0; i < drop.Count; i++)
				{
					IOCollection.Build(drop[i], transform.position + Aux.RndXZCircle(2.0f) + Vector3.up);
				}
			};
		}
	}

	bool clashed;

	void FixedUpdate()
	{
		if (!destroyed || clashed)
			return;
		
		var coll = GetComponent<Collider>();
		Debug.DrawLine(coll.bounds.max, coll.bounds.max + Vector3.down * 2.0f);
		// This casts 2 units down from the collider's bounds max corner; clashed keeps it to a
		// single hit.
		if (Physics.Raycast(coll.bounds.max, Vector3.down, 2.0f, (int)ground_mask))
		{
			clashed = true;
			MainController.Instance.overlay.ShakeCamera(0.5f, 1.0f);
			Sounder.Instance.Play("TreeFall");
		}
	}
}
