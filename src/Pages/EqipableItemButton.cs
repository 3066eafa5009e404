/*
 * An empty MonoBehaviour with only a parameterless constructor. It holds no state or behavior.
 */
using UnityEngine;

public class EqipableItemButton : MonoBehaviour {

	public EqipableItemButton() { }
}
