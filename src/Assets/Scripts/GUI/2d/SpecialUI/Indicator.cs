/*
 * Lays out a three-piece label with a left cap, a stretchable middle and a right cap, plus a
 * TextMesh, all found by child name in Awake. OnValidate, which SetText also calls, writes the
 * text, widens the middle in proportion to the character count, and places the caps against the
 * middle's rendered edges according to the anchor. Every piece gets the same sorting layer and
 * order, with the text one order higher so it draws above the frame.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    public enum Anchor { left = 0, mid = 1, right = 2 }
    public string Text;
    public float BaseScaleX;
    public float WidthMultipler;
    public Vector2 TextOffset;
    public Anchor anchor;
    public int SortingLayer;
    public int SortingOrder;

    private Transform left, mid, right;
    private TextMesh textM;

    private void Awake()
    {
        left = transform.FindChild("_left");
        mid = transform.FindChild("_mid");
        right = transform.FindChild("_right");
        textM = transform.FindChild("_textM").GetComponent<TextMesh>();
    }

    private void OnValidate()
    {
        // Fetches the child references if Awake has not filled them yet.
        if (textM == null) Awake();
        textM.text = Text;
        // Middle width grows linearly with the text, e.g. BaseScaleX 1, WidthMultipler 0.5 and a
        // 4-letter Text give an x scale of 1 + 0.5 * 4 = 3.
        mid.localScale = new Vector3(BaseScaleX + (WidthMultipler * Text.Length), mid.localScale.y, mid.localScale.z);
        if (anchor == Anchor.mid)
        {
            textM.anchor = TextAnchor.MiddleCenter;    
            textM.transform.localPosition = Vector2.zero + TextOffset;     
            mid.localPosition = Vector3.zero;
            // The caps sit flush against the middle: each is offset from the middle's centre by
            // half the middle's world width plus half its own.
            left.position = new Vector3(mid.position.x - mid.GetComponent<Renderer>().bounds.size.x / 2 - left.GetComponent<Renderer>().bounds.size.x / 2, left.position.y, left.position.z);
            right.position = new Vector3(mid.position.x + mid.GetComponent<Renderer>().bounds.size.x / 2 + right.GetComponent<Renderer>().bounds.size.x / 2, right.position.y, right.position.z);
        }
        else if (anchor == Anchor.left)
        {
            textM.anchor = TextAnchor.MiddleLeft;
            // Left anchor: the left cap is shifted right by half its width so its left edge sits
            // near the local origin, the text starts just past the cap, and the middle and right
            // cap follow rightward.
            textM.transform.localPosition = new Vector2(left.GetComponent<Renderer>().bounds.size.x, 0) + TextOffset;  
            left.localPosition = new Vector3(left.GetComponent<Renderer>().bounds.size.x / 2, left.localPosition.y, left.localPosition.z);
            mid.position = new Vector3(mid.GetComponent<Renderer>().bounds.size.x / 2 + left.GetComponent<Renderer>().bounds.size.x / 2 + left.position.x, mid.position.y, mid.position.z);
            right.position = new Vector3(mid.GetComponent<Renderer>().bounds.size.x / 2 + mid.position.x + right.GetComponent<Renderer>().bounds.size.x / 2, right.position.y, right.position.z); 
        }
        else if (anchor == Anchor.right)
        {
            textM.anchor = TextAnchor.MiddleRight;
            // Right anchor mirrors the left case: the right cap is shifted left by half its width
            // and the middle and left cap are laid out leftward from it.
            textM.transform.localPosition = new Vector2(-right.GetComponent<Renderer>().bounds.size.x, 0) + TextOffset;  
            right.localPosition = new Vector3(-right.GetComponent<Renderer>().bounds.size.x / 2, right.localPosition.y, right.localPosition.z);
            mid.position = new Vector3(right.position.x - mid.GetComponent<Renderer>().bounds.size.x / 2 - right.GetComponent<Renderer>().bounds.size.x / 2, mid.position.y, mid.position.z);
            left.position = new Vector3(mid.position.x - mid.GetComponent<Renderer>().bounds.size.x / 2 - left.GetComponent<Renderer>().bounds.size.x / 2, left.position.y, left.position.z);
        }
        SetOrderAndLayer(mid.GetComponent<Renderer>(), SortingLayer, SortingOrder);
        SetOrderAndLayer(left.GetComponent<Renderer>(), SortingLayer, SortingOrder);
        SetOrderAndLayer(right.GetComponent<Renderer>(), SortingLayer, SortingOrder);
        SetOrderAndLayer(textM.GetComponent<Renderer>(), SortingLayer, SortingOrder + 1);
    }

    public void SetText(string txt)
    {
        Text = txt;
        OnValidate();
    }
    
    private void SetOrderAndLayer(Renderer obj, int layer, int order)
    {
        obj.sortingOrder = order;
        obj.sortingLayerID = layer;
    }
}
