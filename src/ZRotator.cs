/*
 * Spins this object around its z axis at speed degrees per second.
 */
using UnityEngine;

public class ZRotator : MonoBehaviour
{
    public float speed;
    void FixedUpdate()
    {
        transform.Rotate(0, 0, 1f * speed * Time.fixedDeltaTime);
    }
}
