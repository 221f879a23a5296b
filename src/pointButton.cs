/*
 * Makes the Image ignore clicks on pixels whose alpha is below alfa; its texture must be readable.
 */
using UnityEngine;
using UnityEngine.UI;

public class pointButton : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    [SerializeField] private float alfa;
    [SerializeField] private Image image;

    private void Start()
    {
        image.alphaHitTestMinimumThreshold = alfa;
    }
}
