/*
 * Ping-pongs a named color property on this UI Image's material between first and second, each
 * scaled by its own emission factor. Each fixed step lerps the current color toward the active
 * target by swapSpeed. The direction flips only when the color compares equal to the current
 * target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour
{
    [SerializeField]
    private Color first;
    [SerializeField]
    private Color second;
    [SerializeField]
    private float firstEmmis;
    [SerializeField]
    private float secondEmmis;
    [SerializeField]
    private bool GoToSecond;
    /// <summary>
    /// Nothing runs unless this is set.
    /// </summary>
    [SerializeField]
    private bool Material;
    [SerializeField]
    private string name;
    [SerializeField]
    private float swapSpeed;
    private void FixedUpdate()
    {
        if(Material)
        {
            if(GoToSecond)
            {
                // LerpUnclamped lets a swapSpeed above 1 overshoot the target; e.g. 0.5 moves
                // halfway there each fixed step.
                gameObject.GetComponent<Image>().material.SetColor(name, Color.LerpUnclamped(gameObject.GetComponent<Image>().material.GetColor(name), second * secondEmmis, swapSpeed));
            }
            else
            {
                gameObject.GetComponent<Image>().material.SetColor(name, Color.LerpUnclamped(gameObject.GetComponent<Image>().material.GetColor(name), first * firstEmmis, swapSpeed));

            }

            // Checked after the lerp, so the direction flips on the same step that reaches the
            // target.
            if(gameObject.GetComponent<Image>().material.GetColor(name) == second * secondEmmis)
            {
                
                GoToSecond = false;   
            }
            else if(gameObject.GetComponent<Image>().material.GetColor(name) == first * firstEmmis)
            {
                GoToSecond = true;
            }
        }
    }
}
