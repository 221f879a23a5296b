/*
 * Destroys the Light object once the lamp moves more than normalDist from its starting position,
 * and stops checking after that.
 */
using UnityEngine;

public class LampUnOrOff : MonoBehaviour
{
    private Vector2 startPos;

    private bool isActived = true;

    private float distance;
    [SerializeField]
    private float normalDist;

    [SerializeField]
    private GameObject Light;

    private void Start()
    {
        startPos = transform.position;
    }

    private void LateUpdate()
    {
        if(isActived)
        {
            distance = Vector2.Distance(transform.position, startPos);
            if(distance > normalDist)
            {
                Destroy(Light);
                // Clearing the flag stops any further checks against the destroyed light.
                isActived = false;
            }
        }
    }
}
