/*
 * Keeps this object on the GunPos transform and turns it about z to follow the mouse. Each physics
 * step eases the turn by lerp times the fixed step, and offSet adds a constant angle.
 */
using UnityEngine;

public class PlayerGunCenture : MonoBehaviour
{
    [SerializeField]
    float lerp;
    [SerializeField]
    float offSet;
    [SerializeField]
    Transform target;
    private void FixedUpdate()
    {
        if (target == null)
        {
            target = GameObject.Find("GunPos").transform;
        }

        // This vector points from the cursor to the object, so before offSet the angle faces away
        // from the cursor.
        Vector3 difference = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);

        float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, rotZ + offSet), lerp * Time.fixedDeltaTime);
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
