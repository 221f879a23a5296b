/*
 * Each frame casts a zero-distance box of the given size at the object's position against mask,
 * and draws that box in yellow in the editor when VisibleSize is set.
 */
using UnityEngine;

public class Nps : MonoBehaviour
{
    [SerializeField] Vector2 size;
    [SerializeField] LayerMask mask;
    public bool VisibleSize = false;
    void LateUpdate() 
    {
        var hitPlayer = Physics2D.BoxCast(transform.position, size, 0, transform.position, 0, mask);
    }
    void OnDrawGizmos() 
    {
        if(VisibleSize == true)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
