/*
 * Describes an axis-aligned rectangle attached to a GameObject and tests points, other rectangles
 * and line segments against it. The rectangle is rebuilt on every read of bounds from the
 * transform position plus the center offset, so moving the object moves it. OverlapLine builds on
 * OverlapPoint and on the private LinesCross segment test. The attribute makes the component's
 * code also run in the editor outside play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Border : MonoBehaviour
{
    public Vector2 size;
    public Vector2 center;

    public Bounds bounds
    {
        // Size is the full width and height, so a size of (4,2) reaches 2 units to each side
        // horizontally and 1 up and down.
        get { return new Bounds((Vector2)transform.position + center, size); }
    }

    /// <summary>
    /// Проверка содержит ли бордер точку
    /// </summary>
    /// <param name="pnt">Координаты точки</param>
    public bool OverlapPoint(Vector2 pnt)
    {
        // This local center shadows the field and holds the world center. Strict comparisons leave
        // points exactly on an edge outside: for a box centered at (0,0) with size (2,2), the
        // point (1,0) gives false and (0.5,0) gives true.
        Vector2 center = bounds.center;
        bool leftOfRightBorder = pnt.x < center.x + size.x / 2;
        bool rightOfLeftBorder = pnt.x > center.x - size.x / 2;
        bool belowTopBorder = pnt.y < center.y + size.y / 2;
        bool aboveBottomBorder = pnt.y > center.y - size.y / 2;
        return (leftOfRightBorder && rightOfLeftBorder && belowTopBorder && aboveBottomBorder);
    }

    /// <summary>
    /// Проверка содержит ли бордер бордер
    /// </summary>
    /// <param name="border">Некий бордер</param>
    public bool OverlapBorder(Border border)
    {
        var overlapX = false;
        var overlapY = false;

        Bounds a = bounds;
        Bounds b = border.bounds;


        // Each axis is tested on its own. An axis overlaps when this rectangle's min lies strictly
        // inside the other's span, or when its max is past the other's min while its min is before
        // the other's max. Both axes must overlap for a true result.
        if (a.min.x > b.min.x && a.min.x < b.max.x ||
            a.max.x > b.min.x && a.min.x < b.max.x)
        {
            overlapX = true;
        }

        if (a.min.y > b.min.y && a.min.y < b.max.y ||
            a.max.y > b.min.y && a.min.y < b.max.y)
        {
            overlapY = true;
        }

        return overlapY && overlapX;
    }

    /// <summary>
    /// Проверка содержит ли бордер линию
    /// </summary>
    /// <param name="pnt1">Координаты первой точки линии</param>
    /// <param name="pnt2">Координаты второй точки линии</param>
    public bool OverlapLine(Vector2 pnt1, Vector2 pnt2)
    {
        // An endpoint inside the rectangle settles it at once; otherwise the segment can only meet
        // the rectangle by crossing one of its four edges.
        if (OverlapPoint(pnt1) || OverlapPoint(pnt2))
        {
            return true;
        }

        Bounds boards = bounds;
        // The corners are taken in order around the rectangle, so the four calls below test each
        // edge once.
        Vector2 left_bottom = boards.min, left_top = boards.min + new Vector3(0, boards.size.y),
            right_top = boards.max, right_bottom = boards.max - new Vector3(0, boards.size.y);

        return (LinesCross(pnt1, pnt2, left_bottom, left_top) || LinesCross(pnt1, pnt2, left_top, right_top) ||
                LinesCross(pnt1, pnt2, right_top, right_bottom) ||
                LinesCross(pnt1, pnt2, right_bottom, left_bottom));
    }

    private bool LinesCross(Vector2 pnt11, Vector2 pnt12, Vector2 pnt21, Vector2 pnt22)
    {
        // Быстрое отбрасывание
        float m_ax = Mathf.Max(pnt11.x, pnt12.x), m_ay = Mathf.Max(pnt11.y, pnt12.y), mi_ax = Mathf.Min(pnt11.x, pnt12.x),
            mi_ay = Mathf.Min(pnt11.y, pnt12.y),
            m_bx = Mathf.Max(pnt21.x, pnt22.x), m_by = Mathf.Max(pnt21.y, pnt22.y), mi_bx = Mathf.Min(pnt21.x, pnt22.x),
            mi_by = Mathf.Min(pnt21.y, pnt22.y);

        // The bounding boxes of the two segments are compared first; if they are apart on either
        // axis, the segments cannot meet.
        if (mi_ax > m_bx || m_ax < mi_bx || mi_ay > m_by || m_ay < mi_by)
        {
            return false;
        }

        float va = pnt12.x - pnt11.x, vb = pnt12.y - pnt11.y, vc = pnt22.x - pnt21.x, vd = pnt22.y - pnt21.y;

        // Проверка, не лежат ли линии на одной прямой
        if (vd * va - vc * vb == 0.0)
        {
            return false;
        }

        float v1 = pnt22.x - pnt21.x, v2 = pnt11.y - pnt21.y, v3 = pnt22.y - pnt21.y, v4 = pnt11.x - pnt21.x,
            v5 = pnt12.x - pnt11.x, v6 = pnt12.y - pnt11.y;
        float u1 = v1 * v2 - v3 * v4;
        float u2 = v3 * v5 - v1 * v6;
        // ua is the fraction along the first segment and ub the fraction along the second at the
        // point where the infinite lines meet. Both must lie strictly between 0 and 1, so touching
        // exactly at an endpoint does not count.
        float ua = u1 / u2;
        float ub = (v5 * v2 - v6 * v4) / (v3 * v5 - v1 * v6);
        return (ua > 0 && ua < 1) && (ub > 0 && ub < 1);
    }
}
