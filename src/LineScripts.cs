/*
 * Each LateUpdate stretches the object's LineRenderer from its own position to target, after that
 * frame's movement has run.
 */
using UnityEngine;

public class LineScripts : MonoBehaviour
{
    [SerializeField] Transform target;
    private void LateUpdate()
    {
        this.gameObject.GetComponent<LineRenderer>().SetPosition(0, this.transform.position);
        this.gameObject.GetComponent<LineRenderer>().SetPosition(1, target.transform.position);
    }
}
