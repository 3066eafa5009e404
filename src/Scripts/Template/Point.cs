/*
 * Integer 2D point that converts to Vector2 and prints the point (3,4) as "(3:4)".
 */
using UnityEngine;

public class Point
{
    public int x, y;

    public Point()
    {
    }

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public override string ToString()
    {
        return "(" + x + ":" + y + ")";
    }
}
