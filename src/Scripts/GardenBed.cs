/*
 * Grows product on a timer: after time_to_grow seconds it spawns one at the bed, then waits until
 * that object is destroyed before counting again.
 */
using UnityEngine;

public class GardenBed : MonoBehaviour 
{
	public InteractableObject product;
	public float time_to_grow = 240.0f;
	bool grown;
	float timer;


	void Update () 
	{
		if (grown)
			return;
		timer += Time.deltaTime;
		if (timer < time_to_grow)
			return;

		var new_io = IOCollection.Create(product.ID);
		new_io.OnDestroyed += OnHarvest;
		new_io.transform.position = transform.position;
		// While set, no further product spawns; OnHarvest clears it.
		grown = true;
	}

	void OnHarvest(InteractableObject io)
	{
		timer = 0;
		grown = false;
	}
}
