/*
 * Handles drag-and-drop of items out of container windows. While dragging over a UI window, an
 * icon follows the cursor. Over the world, a semi-transparent instantiated copy and a colored
 * footprint show instead, and the footprint marks whether placement is blocked. Releasing over
 * another container moves the item between containers. Releasing at a free world spot stores a
 * deferred placement closure and calls MainController.Drop with the spot; the static Drop runs
 * that closure to build the item and remove it from its source container. The externally set
 * mouse_over_it decides which mode is active, and opening or closing any registered window resizes
 * the shared parent and cancels the drag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class WindowController : MonoBehaviour {

    #region STATIC
    /// <summary>
    /// Pending placement closure; it is assigned only in OnStopDrag and run only by Drop.
    /// </summary>
    static Action drop_action;
    public static OwerlayWindow mouse_over_it;
    public static bool Serch = false;
    #endregion


    #region PUBLIC
    public static WindowController Instance;
    public static InteractableObject DroppingItem;

    public OwerlayWindow[] windows;
    public RectTransform parent;

    public Camera main_camera;
    public Transform dragging_copy;
    public LayerMask ignore_mask;
    public LayerMask collision_mask;
    public LayerMask water_check_mask;
    public SpriteRenderer collision_view;
    public Shader transp;
    #endregion


    #region PRIVATE
    bool collision;

    bool clicked;
    bool dragging;
    float start_drag_time = 0.15f;

    float drag_time;

    GameObject button_to_drag;

	Canvas myCanvas;

	Transform dragging_copy_world;
	InteractableObject dragging_io;
	bool frame_on_canvas = true;
	Color good_color = new Color(0, 1, 0, 0.5f);
	Color bad_color = new Color(1, 0, 0, 0.5f);

	#endregion

    
    void Start() {
        Instance = this;
        myCanvas = GetComponentInParent<Canvas>();
        foreach (OwerlayWindow ow in windows) {
            ow.OnOpen += OnWindowCloseOrOpen;
            ow.OnClose += OnWindowCloseOrOpen;
        }
    }

    /// <summary>
    /// The parent's width becomes the sum of the active windows' widths; for example, active
    /// windows 200 and 300 wide give 500.
    /// </summary>
    void OnWindowCloseOrOpen(OwerlayWindow window) {
        float width = 0;
        foreach (OwerlayWindow ow in windows) {
            if (ow.gameObject.activeSelf) {
                width += ow.width;
            }
        }
        parent.sizeDelta = new Vector2(width, parent.sizeDelta.y);
        if (dragging) { OnStopDrag(); }
        ClearFlags();
    }

    void Update() {
        if (dragging) {
            OnDrag();
        }
    }


    /// <summary>
    /// button_to_drag is stored before the empty-slot check so that ClearFlags can find and
    /// re-enable the ScrollRect disabled just above. An id of 0 ends the drag at once.
    /// </summary>
    public void OnStartDrag(GameObject button) {

        dragging = true;
		button_to_drag = button;

        int id = button_to_drag.GetComponentInParent<Container>().GetItemIOID(button_to_drag);
        var scrollR = button_to_drag.GetComponentInParent<ScrollRect>();
        if (scrollR != null) scrollR.enabled = false;
        if (id == 0) { ClearFlags(); return; }

        InteractableObject info = IOCollection.GetInfo(id);
        dragging_io = info;

        dragging_copy.GetComponent<Image>().sprite = info.icon;

		dragging_copy_world = IOCollection.Create(id).transform;
		dragging_copy_world.gameObject.layer = 6;

		// The starting mode depends on whether the cursor is over a window; only one of the icon
		// and the world copy is active at a time.
		frame_on_canvas = mouse_over_it != null;

		dragging_copy_world.gameObject.SetActive(!frame_on_canvas);
		collision_view.gameObject.SetActive(!frame_on_canvas);

		NavMeshObstacle obstacle = dragging_copy_world.GetComponentInChildren<NavMeshObstacle>();
		if (obstacle != null) Destroy(obstacle);

		dragging_copy.gameObject.SetActive(frame_on_canvas);

		Renderer[] renderers = dragging_copy_world.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers)
        {
			// Each renderer gets its own material copy, so the transparent shader and color do not
			// change the shared asset; OnStopDrag destroys these copies.
			r.sharedMaterial = new Material(r.sharedMaterial);
			r.sharedMaterial.name = "temp";
			r.sharedMaterial.shader = transp;
			r.sharedMaterial.color = new Color(1, 1, 1, 0.5f);
		}
	}


	void OnDrag() {

		// SwapDimension runs only when the mode actually changes, keeping the visible preview
		// matched to where the cursor is.
		if (mouse_over_it != null) {
			if (!frame_on_canvas) SwapDimension();
			Vector2 canvas_pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, (Vector2)Input.mousePosition, myCanvas.worldCamera, out canvas_pos);
			dragging_copy.transform.position = myCanvas.transform.TransformPoint(canvas_pos);
		} else {
			if (frame_on_canvas) SwapDimension();
			RaycastHit hit;
			Ray ray = main_camera.ScreenPointToRay(Input.mousePosition);
			// If the ray hits nothing on ignore_mask, this frame returns early, so the position
			// and the collision result keep their previous values.
			if (!Physics.Raycast(ray, out hit, 100, ignore_mask)) return;
			Vector3 round_hit = hit.point;
			round_hit.x = Mathf.Round(round_hit.x);
			round_hit.z = Mathf.Round(round_hit.z);
			dragging_copy_world.position = hit.point;
            Collider dragging_collider = dragging_copy_world.GetComponent<Collider>();
            // The check box is the collider's bounds, or a unit cube, scaled to 90%, with y taken
            // from z. For example, bounds of 2×1×3 become 1.8×2.7×2.7, with half extents of
            // 0.9×1.35×1.35.
            Vector3 size = dragging_collider == null ? Vector3.one * 0.9f: dragging_collider.bounds.size * 0.9f;
            size.y = size.z;

            RaycastHit water_check;
            Physics.Raycast(ray, out water_check, float.PositiveInfinity, water_check_mask);
            bool is_water = water_check.collider != null && water_check.collider.CompareTag("Water");
            // Placement is blocked if anything on collision_mask overlaps the box centered at the
            // rounded x/z, or if the first water_check_mask hit along the cursor ray is tagged
            // Water.
            collision = Physics.CheckBox(round_hit, size / 2, Quaternion.identity, collision_mask) || is_water;
			collision_view.transform.position = round_hit + Vector3.up * .5f;
			collision_view.transform.localScale = size / 2;
			collision_view.color = collision ? bad_color : good_color;
		}
	}

	/// <summary>
	/// Toggles both previews; collision_view follows the world copy's state.
	/// </summary>
	void SwapDimension() {
		frame_on_canvas = !frame_on_canvas;
		dragging_copy.gameObject.SetActive(!dragging_copy.gameObject.activeSelf);
		dragging_copy_world.gameObject.SetActive(!dragging_copy_world.gameObject.activeSelf);
		collision_view.gameObject.SetActive(dragging_copy_world.gameObject.activeSelf);
	}

	/// <summary>
	/// Releasing over a window moves the item only between different containers, and removes it
	/// from the source only if Add succeeded, so a full target keeps it in place. A blocked world
	/// drop does nothing beyond cleanup.
	/// </summary>
	public void OnStopDrag() {

		dragging_copy.gameObject.SetActive(false);
        Container selected_container = button_to_drag.GetComponentInParent<Container>();
		foreach (Renderer r in dragging_copy_world.GetComponentsInChildren<Renderer>(true)) Destroy(r.sharedMaterial);
		if (frame_on_canvas) {
			if (mouse_over_it != null && mouse_over_it is Container) {
				Container container = (Container)mouse_over_it;
				if (container != selected_container && container.Add(dragging_io.ID)) {
					selected_container.Remove(dragging_io.ID);
				}
			}
			Destroy(dragging_copy_world.gameObject);
		} else {
			if (!collision) {
				DroppingItem = dragging_copy_world.GetComponent<InteractableObject>();
				Vector3 create_position = dragging_copy_world.position;
				create_position.x = Mathf.Round(create_position.x);
				create_position.z = Mathf.Round(create_position.z);
				// The closure captures the rounded position and the source container; it reads
				// DroppingItem when it runs, then clears it.
				drop_action = () => {
					IOCollection.Build(DroppingItem.ID, create_position);
					if (DroppingItem.is_building)
						Sounder.Instance.Play("Build");
					else
						MainController.Instance.player.sounds.PlayAction("PickUp");
					selected_container.Remove(DroppingItem.ID);
					DroppingItem = null;
				};
				MainController.Instance.Drop(create_position);
			} 
			// The preview copy is always destroyed; the placed object comes from
			// IOCollection.Build when Drop runs.
			Destroy(dragging_copy_world.gameObject);
			collision_view.gameObject.SetActive(false);
		}
		
		ClearFlags();

		if (selected_container is IMenuWithOptionalButtons)
        {
			((IMenuWithOptionalButtons)selected_container).HideButtons();
		}
	}

	public static void Drop() {
		if (drop_action != null) drop_action();
	}

	/// <summary>
	/// Ends any drag and resets the flags when the left mouse button is released.
	/// </summary>
	void CheckMouseUp() {
		if (!Input.GetMouseButtonUp(0)) return;

        MessageQueue.Add(new Message("Mouse UP"));

        
        if (dragging)
        {
            OnStopDrag();
        }
		ClearFlags();
	}

	/// <summary>
	/// Must re-enable the ScrollRect before button_to_drag is cleared, since the ScrollRect is
	/// found through that button.
	/// </summary>
	void ClearFlags() {
		if (button_to_drag != null)
        {
            var scrollR = button_to_drag.GetComponentInParent<ScrollRect>();
            if (scrollR != null)
                scrollR.enabled = true;
        }
		clicked = false;
		dragging = false;
		button_to_drag = null;
		drag_time = 0;
    }
}
