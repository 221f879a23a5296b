/*
 * Forwards the call to the swapLang method of the first Save object found in the scene.
 */
using UnityEngine;

public class swapLang : MonoBehaviour
{
    public void SwapLang()
    {
        FindObjectOfType<Save>().swapLang();
    }
}
