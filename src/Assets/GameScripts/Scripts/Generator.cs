/*
 * Runs in edit mode as well as play mode. Each frame while attach is set, it snaps the object's
 * height to the ground-layer surface, keeping x and z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Generator : MonoBehaviour {

    public LayerMask ground;
    public bool attach = true;
	
	// Update is called once per frame
	void Update () {
        if (attach) {
            RaycastHit hit;
            // Casting upward as well means an object placed below the ground is lifted onto its
            // surface.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, ground) 
                || Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, ground)) {
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
        }
    }
}
