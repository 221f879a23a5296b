/*
 * Resizes this object's UI Image to its sprite's native size every physics step.
 */
using UnityEngine;

public class SetNSize : MonoBehaviour
{
    private void FixedUpdate()
    {
        gameObject.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
    }
}
