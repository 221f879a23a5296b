/*
 * Destroys its game object after the inspector delay, or after 10 seconds when that delay is zero
 * or negative.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
    [SerializeField]
    private float time;


    void Start()
    {
        if (time <= 0)
        {
            Destroy(gameObject, 10);
        }
        else
        {
            Destroy(gameObject, time);
        }
    }
}
