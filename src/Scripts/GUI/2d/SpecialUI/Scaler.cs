/*
 * Stretches the object's renderer to the main camera's full view width and/or height, as FillWidth
 * and FillHeight select, and centres it on those axes; other axes keep their scale and position.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
    public bool FillWidth;
    public bool FillHeight;
    private Camera cam;
    bool started = false;

    private void Start()
    {
        if (started)
        {
            return;
        }
        cam = Camera.main;
        started = true;
        Fill();
    }

    [ContextMenu("Fill")]
    public void Fill()
    {
        // The started flag makes this call only cache the camera, and only when Fill runs before
        // Start, e.g. from the context menu.
        Start();
        Vector3 scale = transform.localScale;
        // Filled axes drop to scale 1 first so the bounds give the unscaled size that the view
        // size is then divided by.
        transform.localScale = new Vector3(FillWidth ? 1 : scale.x, FillHeight ? 1 : scale.y, scale.z);
        Vector3 pos = transform.position;
        transform.position = new Vector3(FillWidth ? 0 : pos.x, FillHeight ? 0 : pos.y, pos.z);
        Vector2 size = GetComponent<Renderer>().bounds.size;
        float camRatio = (float)cam.pixelWidth / cam.pixelHeight;
        float camOrth = cam.orthographicSize * 2;
        Vector2 fitRatio = new Vector2(camRatio * camOrth, camOrth);
        transform.localScale = new Vector3(FillWidth ? fitRatio.x / size.x : scale.x, FillHeight ? fitRatio.y / size.y : scale.y, scale.z);
    }

    public void Fill(bool fillWidth, bool fillHeight)
    {
        FillHeight = fillHeight;
        FillWidth = fillWidth;
        Fill();
    }
}
