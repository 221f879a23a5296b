/*
 * Makes a platform one-way for the Player-tagged object by switching collision between their
 * colliders every frame. Start turns collision between layers 3 and 8 back on, and the editor
 * gizmo shows a downward check ray.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    [SerializeField] bool CanSwap = true;
    GameObject playerObg;
    [SerializeField] Transform HeighestPoint;
    [SerializeField] float CheckDist;
    [SerializeField] LayerMask checkMaskSort;
    void Start()
    {
        playerObg = GameObject.FindGameObjectWithTag("Player");
        Physics2D.IgnoreLayerCollision(3,8, false);
    }
    void Update()
    {
        if(playerObg != null && gameObject != null)
        {

            if (playerObg.GetComponent<PlayerHealth>().dashing == true)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), true);
                
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), false);
            }
            // && binds tighter than ||, so the platform is solid when the player is above
            // HeighestPoint with Down not held and no dash running, or when X and Down are both
            // held; otherwise the player passes through. This result replaces the one set just
            // above each frame.
            if (playerObg.transform.position.y > HeighestPoint.position.y && Input.GetKey(KeyCode.DownArrow) == false && playerObg.GetComponent<PlayerHealth>().dashing == false || Input.GetKey(KeyCode.X) == true && Input.GetKey(KeyCode.DownArrow) == true)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), playerObg.gameObject.GetComponent<Collider2D>(), true);
            }
        }
    }
    void OnDrawGizmos() 
    {
        // Runs in the editor: a blue line to the first hit within CheckDist on checkMaskSort, or a
        // red full-length line when nothing is hit.
        var hit = Physics2D.Raycast(transform.position, Vector2.down, CheckDist, checkMaskSort);
        if (hit.collider != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, hit.point);
        }
        else
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, new Vector2(transform.position.x, transform.position.y - CheckDist));
        }
    }
}
