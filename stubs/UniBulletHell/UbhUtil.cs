// Stand-in for Uni Bullet Hell's UbhUtil: the target found by tag, and the angle (0 up, counter-clockwise, 0 to 360) from one transform to another.
using UnityEngine;

public static class UbhUtil
{
    public enum AXIS
    {
        X_AND_Y
    }

    /// <summary>An active object with the tag (a random one of them when randomSelect), or null when there is none.</summary>
    public static Transform GetTransformFromTagName(string tagName, bool randomSelect = false)
    {
        if (string.IsNullOrEmpty(tagName)) return null;
        GameObject[] found = GameObject.FindGameObjectsWithTag(tagName);
        if (found.Length == 0) return null;
        return found[randomSelect ? Random.Range(0, found.Length) : 0].transform;
    }

    /// <summary>The angle a bullet at fromTrans must fly at to head for toTrans, in the x-y plane.</summary>
    public static float GetAngleFromTwoPosition(Transform fromTrans, Transform toTrans, AXIS axisMove)
    {
        Vector3 d = toTrans.position - fromTrans.position;
        float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg - 90f;
        return angle < 0f ? angle + 360f : angle;
    }
}
