/*
 * Resets the object to unit scale at the origin, then scales it so its renderer covers the main
 * camera's view: height is matched, and width is stretched further only if still narrower than the
 * view, e.g. a 10-unit-high sprite under orthographic size 5 gets y scale 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundScaler : MonoBehaviour
{
    bool started = false;

    private void Start()
    {
        Fill();
    }

    [ContextMenu("Fill")]
    public void Fill()
    {
        Camera cam = Camera.main;

        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;

        Vector2 backRatio = GetComponent<Renderer>().bounds.size;
        float camRatio = (float)cam.pixelWidth / cam.pixelHeight;
        float camOrth = cam.orthographicSize * 2;
        Vector2 fitRatio = new Vector2(camRatio * camOrth, camOrth);
        Vector2 scale = new Vector2(fitRatio.y / backRatio.y, fitRatio.y / backRatio.y);
        if (backRatio.x * scale.x < fitRatio.x)
        {
            scale.x = fitRatio.x / backRatio.x;
        }
        transform.localScale = new Vector3(scale.x, scale.y, 1);
    }
}
