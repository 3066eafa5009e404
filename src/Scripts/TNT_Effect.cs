/*
 * An explosive with two modes. With an InteractableObject it waits to be killed and then spawns
 * exlosive in its place. Without one it counts time_to_explode from Start, and BOOM spawns an
 * explosion effect, damages every IDamagable in radius and removes itself.
 */
using UnityEngine;

public class TNT_Effect : MonoBehaviour 
{
	public float radius = 5.0f;	
	public float nearest_damage = 100;
	public float farest_damage = 10;
	public GameObject exlosive;
	public GameObject explosion;
	public float time_to_explode;

	private bool exploding;
	private InteractableObject tnt_io;

	private float timer = 0;


	void Start () 
	{
		tnt_io = GetComponent<InteractableObject>();
		if (tnt_io != null)
		{
			tnt_io.OnDeath += (InteractableObject obj) =>
			{
				var e = GameObject.Instantiate(exlosive);
				e.transform.position = transform.position;
				Destroy(gameObject);
			};
		}
		else
			exploding = true;
	}

	void Update () 
	{
		if (!exploding)
			return;
		
		timer += Time.deltaTime;
		if (timer < time_to_explode)
			return;
		
		BOOM();
	}

	void BOOM()
	{
		var expl_obj = GameObject.Instantiate(explosion);
		// The effect object is removed after 2 seconds.
		Destroy(expl_obj, 2.0f);
		expl_obj.transform.position = transform.position;
		exploding = false;
		var colliders = Physics.OverlapSphere(transform.position, radius);
		for (int i = 0; i < colliders.Length; i++)
		{
			var damagable = colliders[i].GetComponent<IDamagable>();
			if (damagable != null)
			{
				var dist = Vector3.Distance(transform.position, colliders[i].transform.position);
				// Damage falls off linearly: distance 0 gives nearest_damage and distance radius
				// gives farest_damage. With the defaults at 2.5 of 5 units: 1 - 0.5 = 0.5, then 90
				// * 0.5 + 10 = 55.
				float damage = 1 - dist / radius; 
				damage = (nearest_damage - farest_damage) * damage + farest_damage;
				damagable.TakeDamage(damage);
			}
		}
		Sounder.Instance.Play("Explosion");
		Destroy(gameObject);
	}
}
