/*
 * Snaps the object to an edge, corner or the centre of the main orthographic camera's view, then
 * shifts it by Offset; it runs at Start in edit and play mode and from the context menu.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignScript : MonoBehaviour
{
    public enum VerticalAlign { Bottom = -1, Mid = 0, Top = 1 }
    public enum HorizontalAlign { Left = -1, Mid = 0, Right = 1 }

    public VerticalAlign VerticalAnchor;
    public HorizontalAlign HorizontalAnchor;
    public Vector2 Offset;

    [ContextMenu("Replace")]
    public void Replace()
    {
        Camera cam = Camera.main;
        float camRatio = (float)cam.pixelWidth / cam.pixelHeight;
        float camOrth = Camera.main.orthographicSize;
        // Half-extents of the view, e.g. a 16:9 screen with orthographic size 5 gives about 8.9 by
        // 5, and the enum values -1, 0 and 1 pick the side.
        Vector2 fitRatio = new Vector2(camRatio * camOrth, camOrth);
        transform.position = new Vector3(cam.transform.position.x + fitRatio.x * (int)HorizontalAnchor, cam.transform.position.y + fitRatio.y * (int)VerticalAnchor, transform.position.z);
        transform.Translate(Offset.x, Offset.y, 0);
    }

    private void Start()
    {
        Replace();
    }
}
