/*
 * Positions and tilts the camera relative to target from one zoom_value between 0 and 1. Three
 * curves map zoom_value to height above the target, z offset and x angle. A two-finger pinch
 * adjusts zoom_value every frame, and the resulting position is published through a static
 * property.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {

	[Range(0,1)]
	public float zoom_value;

	public AnimationCurve distance;
	public AnimationCurve offset;
	public AnimationCurve angle;

	[Space]
	public Transform target;
	public float sensetivity = .05f;

	Vector3 tmp_dist;
	Vector3 tmp_angle;

	bool starting = true;

	bool recording;
	float prev_frame_distance;
	// Use this for initialization
	void Start () {
		AssignValues();
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.touchCount == 2) {
            // The first frame of a two-finger touch only records the finger distance, so the pinch
            // starts without a jump.
            if (!recording) {
                recording = true;
                prev_frame_distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                return;
            }
            else {
                float current_frame_distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                // Bringing the fingers together raises zoom_value: moving from 600 to 350 pixels
                // apart adds 0.1.
                float delta = (prev_frame_distance - current_frame_distance)/2500f;
                if (delta != 0) zoom_value = Mathf.Clamp(zoom_value + delta, 0, 1);
                prev_frame_distance = current_frame_distance;
            }
        }
        else {
            // Any touch count other than two ends the pinch, so the next pinch starts fresh.
            recording = false;
        }
		AssignValues();
	}

	void AssignValues() {
		// The camera keeps the target's x position; only y and z are offset by the curves.
		tmp_dist = target.position;
		tmp_dist.y = target.position.y + distance.Evaluate(zoom_value);
		tmp_dist.z = target.position.z + offset.Evaluate(zoom_value);
		transform.position = tmp_dist;

		tmp_angle = transform.eulerAngles;
		tmp_angle.x = angle.Evaluate(zoom_value);
		transform.eulerAngles = tmp_angle;

        _recomended_position = transform.position;
	}

    /// <summary>
    /// Static, so it is shared across instances and holds the result of the most recent
    /// AssignValues call.
    /// </summary>
    static Vector3 _recomended_position;
    public static Vector3 RecomendedPosition {
        get {
            return _recomended_position;
        }
    }
}
