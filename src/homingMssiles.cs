/*
 * Turns a missile toward the player each fixed step and moves it along its local left axis.
 */
using UnityEngine;

public class homingMssiles : MonoBehaviour
{
    private Transform plyaer;

    [SerializeField]
    private float rotationSpeed, speed;

    [SerializeField]
    private LayerMask layerMask;

    private void Start()
    {
        plyaer = FindObjectOfType<PlayerController>().transform;
    }

    private void FixedUpdate()
    {
        // Points from the player to the missile, so the angle faces away from the player and the
        // missile's -x axis faces toward them.
        Vector3 vectorToTarget = transform.position - plyaer.position;

        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

        // Each step covers the fraction rotationSpeed*fixedDeltaTime of the turn; e.g. 5 at 0.02
        // gives 10%.
        transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(transform.rotation.x, transform.rotation.y, angle), rotationSpeed * Time.fixedDeltaTime);

        // Translate works in local space, so moving along -right heads toward the player once the
        // turn has caught up.
        transform.Translate(-Vector2.right * speed * Time.fixedDeltaTime);

    }
}
