/*
 * Flies a projectile toward a target transform once Init supplies it, turning to face the target
 * each frame, then invokes the collision callback and destroys itself on arrival.
 */
using UnityEngine;

public class Projective : MonoBehaviour {

	Transform target;
	float speed;
	System.Action collision_action;


	public void Init(Vector3 start, Transform target, float speed, System.Action collision_action)
	{
		transform.position = start;
		this.target = target;
		this.speed = speed;
		this.collision_action = collision_action;
		transform.LookAt(target);
		gameObject.SetActive(true);
		inited = true;
	}

	bool inited;

	void Update () 
	{
		if (!inited)
			return;
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		transform.LookAt(target);
		// This counts as a hit when the remaining distance is within one frame's step, e.g. speed
		// 10 at 0.02 s gives 0.2 units.
		if (Vector3.Distance(transform.position, target.position) <= speed * Time.deltaTime)
		{
			collision_action.Invoke();
			Destroy(gameObject);
		}
	}
}
