/*
 * Shows or hides the lacates object depending on whether a collider in playerMask overlaps a box
 * of the given size around this object, checked every LateUpdate.
 */
using UnityEngine;

public class RoomCooling : MonoBehaviour
{
    [SerializeField]
    GameObject lacates;
    [SerializeField]
    LayerMask playerMask;
    [SerializeField]
    Vector2 size;
    [SerializeField]
    bool visible;
    [SerializeField]
    PlayerController playerController;
    void Start()
    {
        playerController = FindObjectOfType<PlayerController>();
    }

    private void LateUpdate()
    {
        // With a PlayerController present, lacates is visible only while the player is inside.
        // With none found, an empty box turns it on and nothing turns it off.
        RaycastHit2D play = Physics2D.BoxCast(transform.position, size, 0, transform.position, 0, playerMask);

        if(playerController != null)
        {
            if (play.collider == null)
            {
                lacates.SetActive(false);
            }
            else
            {
                lacates.SetActive(true);
            }
        }
        else
        {
            if (play.collider == null)
            {
                lacates.SetActive(true);
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (visible)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(transform.position, size);
        }
    }
}
