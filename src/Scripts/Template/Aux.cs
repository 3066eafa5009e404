/*
 * Small static helpers for rays and directions between two points, random points on a horizontal
 * disc, and a float comparison with a tolerance.
 */
using UnityEngine;

public class Aux
{
    public static Ray RayFromTwoPoints(Vector3 _from, Vector3 _to)
    {
        return new Ray(_from, _to - _from);
    }

    public static Ray RayFromTwoPoints(Transform _from, Transform _to)
    {
        return new Ray(_from.position, _to.position - _from.position);
    }

    public static Vector3 DirectionFromTwoPoints(Vector3 _from, Vector3 _to)
    {
        // The result is not normalized, so its length is the distance between the points.
        return (_to - _from);
    }

    public static Vector3 DirectionFromTwoPoints(Transform _from, Transform _to)
    {
        return (_to.position - _from.position);
    }

    public static Vector3 RndXZCircle(float max_radius)
    {
        // insideUnitCircle scaled by max_radius gives a point anywhere in the disc, which is then
        // mapped onto the XZ plane.
        Vector2 rnd_val = Random.insideUnitCircle * max_radius;
        return new Vector3(rnd_val.x, 0, rnd_val.y);
    }

    public static Vector3 RndPointXZCircle(float max_radius, float y = 0)
    {
        Vector2 point = Random.insideUnitCircle * max_radius;
        return new Vector3(point.x, y, point.y);
    }

    public static bool Approximately(float a, float b, float delta)
    {
        // The test is strict: a difference equal to delta does not count as approximate.
        return Mathf.Abs(a - b) < delta;
    }
}
