using UnityEngine;

public class Aux
{
    public static Ray RayFromTwoPoints(Vector3 _from, Vector3 _to)
    {
        return new Ray(_from, _from - _to);
    }

    public static Ray RayFromTwoPoints(Transform _from, Transform _to)
    {
        return new Ray(_from.position, _from.position - _to.position);
    }

    public static Vector3 DirectionFromTwoPoints(Vector3 _from, Vector3 _to)
    {
        return (_from - _to);
    }

    public static Vector3 DirectionFromTwoPoints(Transform _from, Transform _to)
    {
        return (_from.position - _to.position);
    }

    public static Vector3 RndXZCircle(float max_radius)
    {
        var rnd_val = Random.value * max_radius;
        return new Vector3(rnd_val, 0, rnd_val);
    }

    public static Vector3 RndPointXZCircle(float max_radius, float y = 0)
    {
        Vector2 point = Random.insideUnitCircle * max_radius;
        return new Vector3(point.x, y, point.y);
    }

    public static bool Approximately(float a, float b, float delta)
    {
        return Mathf.Abs(a - b) < delta;
    }
}
