/*
 * Each frame sets InRoom by testing whether a box of the given size at this object overlaps the
 * mask layers, and keeps the enemies object active only while it does.
 */
using UnityEngine;

public class checkInRoom : MonoBehaviour
{
    public bool InRoom;

    [SerializeField]
    private Vector2 size;

    public bool visibleGizmos;

    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private GameObject enemyes;
    private void LateUpdate()
    {
        // A cast distance of 0 makes this an overlap test at the object's position.
        if (Physics2D.BoxCast(transform.position, size, 0, transform.position, 0, mask).collider != null)
        {
            InRoom = true;
        }
        else
        {
            InRoom = false;
        }

        // The active state is set every frame, so the enemies are switched off as soon as the
        // overlap ends.
        if (InRoom)
        {
            enemyes.SetActive(true);
        }
        else
        {
            enemyes.SetActive(false);
        }
    }

    private void OnDrawGizmos()
    {
        if (visibleGizmos)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
