/*
 * Adds a spinning "BubbleLight" image behind a UI element as a highlight. Draw builds it as a
 * child, Update turns it each frame, and Destroy or OnDestroy remove it together with the
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


public class BubbleHighlight : MonoBehaviour
{
	public Transform bubble;
	public float animation_speed = 50.0f;

	[ContextMenu("Draw")]
	public void Draw()
	{
		var new_bubble_go = new GameObject();
		new_bubble_go.name = "Bubble";
		var img = new_bubble_go.AddComponent<Image>();
		// With raycasts off, clicks pass through the bubble to the highlighted element.
		img.raycastTarget = false;
		bubble = new_bubble_go.transform;
		bubble.SetParent(transform);
		bubble.localPosition = Vector3.zero;
		bubble.localEulerAngles = Vector3.zero;
		bubble.localScale = Vector3.one * 1.25f;
		// As first sibling it renders behind the element's other children.
		bubble.SetAsFirstSibling();	
		img.sprite = DefaultValues.Sprites["BubbleLight"];	
	}

	void Update()
	{
		if (bubble == null)
			return;
		// animation_speed is in degrees per second around Z.
		bubble.Rotate(0, 0, animation_speed * Time.deltaTime);
	}

	public void Destroy()
	{
		if (bubble != null)
			Destroy(bubble.gameObject);
		
		Destroy(this);
	}

	public void OnDestroy()
	{
		if (bubble != null)
			Destroy(bubble.gameObject);
	}
}
