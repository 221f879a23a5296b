/*
 * Detaches this object from its parent at start and keeps its world position.
 */
using UnityEngine;

public class UnParent : MonoBehaviour
{
    private void Start()
    {
        transform.parent = null;
    }
}
