/*
 * Moves a projectile along its right axis each physics step while active. In LateUpdate it
 * box-casts at its position, and the first hit stops it, plays a hit sound and parents it to the
 * hit object. Enemy-tagged hits also take damage and get this object stored as their spine.
 */
using UnityEngine;

public class Spine : MonoBehaviour
{
    public float speed;
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private int damage;
    [SerializeField]
    private bool active;
    [SerializeField]
    private AudioSource start;
    [SerializeField]
    private AudioSource hitSource;
    public bool vis;
    private void LateUpdate()
    {
        if (active)
        {
            // With distance 0 the cast only tests overlap of a size box at the current position,
            // so the direction argument has no effect.
            RaycastHit2D hit = Physics2D.BoxCast(transform.position, size, 0, transform.position, 0, mask);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.tag == "Enemy")
                {
                    // From here on, physics contact between the stuck spine and this enemy is
                    // ignored.
                    Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),hit.collider,true);
                    hit.collider.GetComponent<EnemyHealth>().TakeDamage(damage);
                    hit.collider.GetComponent<EnemyHealth>().spine = gameObject;
                }
                hitSource.Play();
                transform.parent = hit.collider.gameObject.transform;
                active = false;
            }

        }    
    }
    private void FixedUpdate()
    {
        if (active)
        {
            transform.Translate(transform.right *speed * Time.fixedDeltaTime);
        }
    }

    private void OnDrawGizmos()
    {
        if (vis)
        {
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
