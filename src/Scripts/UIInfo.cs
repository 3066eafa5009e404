/*
 * Reports whether the pointer is over a UI object in the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInfo : MonoBehaviour {
	public static bool UIClick
	{
		get
		{
			return EventSystem.current.IsPointerOverGameObject();
		}
	}
}
