/*
 * Moves a transform toward a target by at most speed times the fixed step per call, never
 * overshooting it.
 */
using UnityEngine;

public static class MoverExtension
{
    public static void MooveTowords(this Transform transform, Transform target, float speed)
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.fixedDeltaTime);
    }
}
