/*
 * Draws a beam from startPos along the object's negative up axis to the first collider the ray
 * hits, moves the child particle effect to that point, and damages a Player-tagged collider when
 * the ray hits one.
 */
using UnityEngine;

public class Lazer : MonoBehaviour
{
    LineRenderer lineRenderer;
    [SerializeField] Transform startPos;
    GameObject particle;
    void Start()
    {
        particle = GetComponentInChildren<ParticleSystem>().gameObject;
        lineRenderer = GetComponentInChildren<LineRenderer>();
    }
    void LateUpdate() 
    {
       // The direction follows the object's rotation, so rotating the object sweeps the beam.
       var hitInfo = Physics2D.Raycast(startPos.position, -transform.up, Mathf.Infinity);
        lineRenderer.SetPosition(0, new Vector2(startPos.position.x, startPos.position.y));
        lineRenderer.SetPosition(1, hitInfo.point);
        particle.transform.position = hitInfo.point;
        particle.transform.rotation = transform.rotation;
        if (hitInfo.collider != null && hitInfo.collider.gameObject.tag == "Player")
        {
            hitInfo.collider.gameObject.GetComponent<PlayerHealth>().TakeDamage(1, false);
        }
    }
}
