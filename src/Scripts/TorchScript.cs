/*
 * Turns the child light on once when enable_once is set; otherwise lights it only while some
 * ancestor carries a PlayerScript.
 */
using UnityEngine;

public class TorchScript : MonoBehaviour 
{
	public bool enable_once;

	void Start () 
	{
		if (enable_once)
		{
			GetComponentInChildren<Light>().enabled = true;
			enable_once = false;
			return;
		}

		bool enable = false;
		Transform t = transform.parent;
		while (t != null)
		{
			enable = t.GetComponent<PlayerScript>() != null;
			if (enable)
				break;
			
			t = t.parent;
		}
			
		GetComponentInChildren<Light>().enabled = enable;
	}
}
