/*
 * Exposes the cursor's world position and the camera's visible world rectangle through static
 * properties. These are backed by delegates that Awake builds around the instance's camera. The
 * properties work only after some CameraInfo has run Awake, and the last one to wake decides which
 * camera they use.
 */
using UnityEngine;

public class CameraInfo : MonoBehaviour
{
    /// <summary>
    /// Позиция курсора в глабальных координатах
    /// </summary>
    public static Vector3 mousePosition
    {
        get { return findMousePos(); }
    }

    /// <summary>
    /// Координаты и размер камеры
    /// </summary>
    public static Bounds bounds
    {
        get { return findCameraBounds(); }
    }

    /// <summary>
    /// Ссылка на камеру
    /// </summary>
    public Camera cam;

    private delegate Vector3 v3Delegate();

    private static v3Delegate findMousePos;

    private delegate Bounds boundsDelegate();

    private static boundsDelegate findCameraBounds;

    private void Awake()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }

        // z is cleared so the point lies on the 2D plane.
        findMousePos = delegate
        {
            Vector3 MousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            MousePos.z = 0;
            return MousePos;
        };
        findCameraBounds = delegate
        {
            // For an orthographic camera of size 5 on a 1920x1080 screen, the height is 10 and the
            // width about 17.78, centered on the camera position.
            float ratio = cam.pixelWidth / (float)cam.pixelHeight;
            float height = cam.orthographicSize * 2;
            Vector3 size = new Vector3(ratio * height, height, 0);
            return new Bounds(cam.transform.position, size);
        };
    }
}
