using UnityEngine;

public class testInterfaceNull : MonoBehaviour {

    public IDamagable obj;
    public InteractableObject io;

	// Update is called once per frame
	void Update () {
        obj = io;
        // Prints Equals(null) through the interface reference every frame. If io is unassigned,
        // obj is null and the call throws.
        print(obj.Equals(null));
	}
}
