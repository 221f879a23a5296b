/*
 * Moves the camera smoothly after the player, keeping it YOffset above them. The follow is skipped
 * on any frame where a box centred YOffset below the camera overlaps something on the mask layers.
 */
using UnityEngine;

public class CameraMoover : MonoBehaviour
{
    Transform target;

    [SerializeField]
    private float speed;
    [SerializeField]
    private float YOffset;
    [SerializeField]
    private Vector2 BoxSize;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private bool gizmos;
    // Start is called before the first frame update
    private void Start()
    {
        // Takes the first PlayerController found at start, and the follow stops once that object
        // is destroyed.
        target = FindObjectOfType<PlayerController>().gameObject.transform;
    }
    private void LateUpdate()
    {
        if (target != null)
        {
            // With a cast distance of 0 this is an overlap test of BoxSize at that point, and any
            // hit holds the camera still.
            if(Physics2D.BoxCast(new Vector2 (transform.position.x, transform.position.y - YOffset), BoxSize, 0, new Vector2 (transform.position.x, transform.position.y - YOffset), 0, mask).collider == null)
            {
                // Each frame covers the fraction speed*fixedDeltaTime of the gap, with z kept at
                // -10; e.g. speed 5 and a step of 0.02 gives 10% of the gap.
                transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, target.position.y + YOffset, -10), speed * Time.fixedDeltaTime);
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (gizmos)
        {
            Gizmos.color = Color.red;
            // Draws the same box that the LateUpdate cast tests.
            Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y - YOffset), BoxSize);
        }
    }
}
