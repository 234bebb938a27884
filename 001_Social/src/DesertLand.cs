using UnityEngine;

/// <summary>
/// The desert ground: a line through this object's children, taken in order of x; past the ends it
/// stays level. With no children it is flat at this object's height.
/// </summary>
public class DesertLand : MonoBehaviour
{
    /// <summary>
    /// The point of the ground at x.
    /// </summary>
    public Vector3 GetPositionAt(float x)
    {
        Vector3 left;
        Vector3 right;
        if (!FindSegment(x, out left, out right))
        {
            return new Vector3(x, left.y, 0);
        }

        float t = (x - left.x) / (right.x - left.x);
        return new Vector3(x, left.y + (right.y - left.y) * t, 0);
    }

    /// <summary>
    /// The turn that levels the ground's slope at pos.x, which is minus the slope's angle: a piece
    /// rotated back by this angle, as LevelConfig does, lies along the ground.
    /// </summary>
    public Quaternion GetRotationAt(Vector3 pos)
    {
        Vector3 left;
        Vector3 right;
        if (!FindSegment(pos.x, out left, out right))
        {
            return Quaternion.identity;
        }

        float slope = Mathf.Atan2(right.y - left.y, right.x - left.x) * Mathf.Rad2Deg;
        return Quaternion.Euler(0, 0, -slope);
    }

    /// <summary>
    /// The neighbouring points left and right of x. False off the ends or with fewer than two
    /// points; then left holds the nearest point, or this object's position.
    /// </summary>
    private bool FindSegment(float x, out Vector3 left, out Vector3 right)
    {
        left = transform.position;
        right = transform.position;
        bool hasLeft = false;
        bool hasRight = false;

        foreach (Transform child in transform)
        {
            Vector3 p = child.position;
            if (p.x <= x && (!hasLeft || p.x > left.x))
            {
                left = p;
                hasLeft = true;
            }
            if (p.x > x && (!hasRight || p.x < right.x))
            {
                right = p;
                hasRight = true;
            }
        }

        if (!hasLeft && hasRight)
        {
            left = right;
        }
        return hasLeft && hasRight;
    }
}
