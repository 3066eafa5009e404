/*
 * Draw adds an Outline component. While animate is true, Update pulses the outline's distance
 * between min_delta and max_delta. The outline is destroyed along with this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHighlight : MonoBehaviour {

	private Color color;
	public float animation_speed = 5f;
	public bool animate = true;

	public float min_delta = 1f;
	public float max_delta = 5f;

	private Vector2 tmp_vect = new Vector2();

	private Outline outline;

	[ContextMenu("Draw")]
	public void Draw() {
		// Draw must run before Update can animate anything. The outline starts at min_delta.
		outline = gameObject.AddComponent<Outline>();
		outline.effectColor = color;
		outline.effectDistance = Vector2.one * min_delta;
	}

	/// <summary>
	/// The setter also recolors an outline that already exists.
	/// </summary>
	public Color EffectColor { get { return color; } set { color = value; if (outline != null) outline.effectColor = color; } }

	private void Update() {
		if (!animate || outline == null) {
			return;
		}

		// PingPong sweeps over the range above min_delta. For example, with min 1, max 5 and speed
		// 5, the distance swings between 1 and 5, one sweep every 0.8 s.
		tmp_vect.x = Mathf.PingPong(Time.time * animation_speed, max_delta - min_delta) + min_delta;
		tmp_vect.y = tmp_vect.x;
		outline.effectDistance = tmp_vect;
	}

	private void OnDestroy() {
		if (outline != null) {
			Destroy(outline);
        }
    }
}
