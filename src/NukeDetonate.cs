/*
 * Blast area: a zero-distance circle cast of radius size against mask deals 1 damage to the first
 * collider found, and hitOne stops any further damage for this object's lifetime.
 */
using UnityEngine;

public class NukeDetonate : MonoBehaviour
{
    [SerializeField] float size;
    [SerializeField] LayerMask mask;
    public bool visSize;
    bool hitOne;
    void LateUpdate() 
    {  
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, size, transform.position, 0, mask);
        if(hit.collider != null && hitOne == false)
        {
            hit.collider.gameObject.GetComponent<PlayerHealth>().TakeDamage(1, false);
            hitOne = true;
        }
    }
    void OnDrawGizmos() 
    {
        if(visSize == true)
        {
            Gizmos.DrawWireSphere(transform.position, size); 
        }    
    }
}
