/*
 * Homing missile that turns toward an angle derived from the player's position each frame while
 * its speed is at or below maxSpeedByRotate, then keeps that heading. It flies along its local up
 * axis at ever-growing speed, and any collider in its box makes it spawn two effects and destroy
 * itself.
 */
using UnityEngine;

public class Nuke : MonoBehaviour
{
    Transform target;
    [SerializeField] float speed;
    [SerializeField] float speedBoostCoeff;
    [SerializeField] float maxSpeedByRotate;
    [SerializeField] float offset;
    [SerializeField] Vector2 size;
    [SerializeField] GameObject DetonateEfffect;
    public bool visSize;
    [SerializeField] GameObject DetonateSource;
    void Start()
    {
        target = FindObjectOfType<PlayerController>().transform;
    }
    void LateUpdate() 
    {
        Vector2 dif = transform.position - target.position;
        // dif points from the player to the missile, so with the player directly below, dif is (0,
        // d) and the angle is 90 degrees before offset is applied.
        float differenceAngle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
        if(speed <= maxSpeedByRotate)
        {
            transform.rotation = Quaternion.Euler(0,0,differenceAngle - offset);
        }
        var hit = Physics2D.BoxCast(transform.position, size, differenceAngle - offset, transform.position, 0);
        if(hit.collider != null)
        {
            detonate();
        }
    }
    void FixedUpdate() 
    {
        // Inside FixedUpdate Time.deltaTime equals the fixed step, so with coefficient 2 and a
        // 0.02 step the speed rises by 0.01 per step, or 0.5 per second.
        speed += Time.deltaTime / speedBoostCoeff;
        transform.Translate(Vector2.up * speed * Time.fixedDeltaTime);
    }
    void detonate()
    {
        Instantiate(DetonateSource, transform.position, Quaternion.identity);
        Instantiate(DetonateEfffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    void OnDrawGizmos() 
    {
        if(visSize == true)
        {
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
