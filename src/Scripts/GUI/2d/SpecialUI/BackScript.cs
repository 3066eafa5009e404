/*
 * Drag-scrolls this object, placed at z -10, horizontally across a row of background sprites. Init
 * scales each sprite to cover the view height, and the width too if it falls short, lines them up
 * edge to edge from the origin, and derives x limits that keep the view inside the first and last
 * sprite. FixedUpdate counts fixed steps with horizontal mouse motion while the button is held and
 * enables movement after more than five; LateUpdate then moves by the mouse delta times speed,
 * clamped to the limits.
 */
using UnityEngine;

public class BackScript : MonoBehaviour
{
    public float speed = 0.05f;
    public SpriteRenderer[] backs;
    private Transform trans;
    private Camera cam;
    private float camW;
    float xBorderMin;
    float xBorderMax;
    Vector3 minBorder;
    Vector3 maxBorder;
    int count;
    bool isMove;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        cam = Camera.main;
        float camRatio = (float)cam.pixelWidth / cam.pixelHeight;
        // The full view height and width are used, not half, since each sprite must cover the
        // whole view.
        float camOrth = cam.orthographicSize * 2;
        Vector2 fitRatio = new Vector2(camRatio * camOrth, camOrth);
        camW = camRatio * camOrth;
        foreach (SpriteRenderer back in backs)
        {
            Vector2 backRatio = back.bounds.size;
            Vector2 scale = new Vector2(fitRatio.y / backRatio.y, fitRatio.y / backRatio.y);
            // Height is matched first; width is stretched only if the height-based scale leaves it
            // narrower than the view.
            if (backRatio.x * scale.x < fitRatio.x)
            {
                scale.x = fitRatio.x / backRatio.x;
            }
            back.transform.localScale = new Vector3(scale.x, scale.y, 1);
        }
        backs[0].transform.position = Vector3.zero;
        for (int i = 1; i < backs.Length; i++)
        {
            backs[i].transform.position = new Vector3(backs[i - 1].bounds.max.x, 0, 0);
        }
        trans = transform;
        // Limits are inset by half the view width so the view's edge meets the sprite's edge.
        xBorderMin = backs[0].bounds.min.x + camW / 2;
        minBorder = new Vector3(xBorderMin, 0, -10);
        xBorderMax = backs[backs.Length - 1].bounds.max.x - camW / 2;
        maxBorder = new Vector3(xBorderMax, 0, -10);
        trans.position=minBorder;
    }

    public void SetNewMaxBorder(float maxX)
    {
        print(xBorderMin);
        print(camW / 2);
        print(maxX);
        float v = maxX - camW / 2;
        // Keeps the right limit from falling below the left one.
        if (v<xBorderMin)
        {
            v = xBorderMin;
        }
        xBorderMax=v;
        print(v);
        maxBorder = new Vector3(xBorderMax, 0, -10);
    }

    void LateUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            if (isMove)
            {
                float move = (-Input.GetAxis("Mouse X")) * speed;
                if (((trans.position.x + move) > xBorderMax))
                {
                    trans.position = maxBorder;
                }
                else if (((trans.position.x + move) < xBorderMin))
                {
                    trans.position = minBorder;
                }
                else
                {
                    trans.Translate(move, 0, 0);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            if(Input.GetAxis("Mouse X")!=0)
            {
                count++;
                if (count > 5)
                {
                    isMove = true;
                }
            }
        }
        else
        {
            count = 0;
            isMove = false;
        }
    }
}
