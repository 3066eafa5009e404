/*
 * Keeps a UI button pointing toward a world object. Init caches the cameras and components, Show
 * or Set chooses the target, and Update rotates the button each frame while its icon stays
 * upright, hiding the button when the target is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateInterractionButton : MonoBehaviour {

	public Image icon;

	private Transform io_trans;

	private Camera ui_camera;
	private Camera main_camera;

	private RectTransform icon_trans;
	private RectTransform rect_trans;
	private Button button;

	private Vector3 tmp_vector3 = Vector3.zero;
	private Vector3 zero_vect = Vector3.zero;



	public void Init(Camera ui_camera, Camera main_camera)
	{
		this.ui_camera = ui_camera;
		this.main_camera = main_camera;
		icon_trans = icon.transform as RectTransform;
		rect_trans = transform as RectTransform;
		button = GetComponent<Button>();
	}

	public void Set(Transform io_trans)
	{
		this.io_trans = io_trans;
	}

	void Update () 
	{	
		if (io_trans == null || io_trans.Equals(null))
		{
			Hide();
			return;
		}

		// The button is projected with the UI camera and the target with the world camera, so both
		// end up in screen pixels.
		var screen_pos = RectTransformUtility.WorldToScreenPoint(ui_camera, transform.position);
		var delta = (Vector2)main_camera.WorldToScreenPoint(io_trans.position) - screen_pos;
		// Trace: a target to the right (delta 10,0) gives 0 + 90 = 90 degrees; one straight above
		// (0,10) gives 180.
		tmp_vector3.z = Mathf.Atan2 (delta.y, delta.x) * Mathf.Rad2Deg + 90f;
		transform.eulerAngles = tmp_vector3;
		// The icon is reset to world zero so it stays level while its parent turns.
		icon_trans.eulerAngles = zero_vect;
	}

	public RectTransform RectTrans { get { return rect_trans; } }

	public Button ButtonScript { get { return button; } }

	public void Show(Transform io_trans)
	{
		Set(io_trans);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
