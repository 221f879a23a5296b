/*
 * Opens a door the first time a box at BoxCastStart overlaps the mask layers. It then destroys
 * each ruin with an effect spawned in its place, spawns the two sound prefabs, mirrors the door,
 * swaps in the open sprite, disables the collider and removes the outline. The opened flag stops
 * the sequence from running again.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    private Sprite openDoor;
    private bool opened;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private Transform BoxCastStart;
    [SerializeField]
    private bool gizmos;

    [SerializeField]
    private GameObject PunchDoorSource;
    [SerializeField]
    private GameObject Outline;

    [SerializeField]
    private GameObject[] Ruins;

    [SerializeField]
    private GameObject PoddonSource;

    [SerializeField]
    private GameObject poddonEffect;


    private void LateUpdate()
    {
        if(!opened)
        {
            // A cast distance of 0 turns this into an overlap test of size at BoxCastStart.
            if (Physics2D.BoxCast(BoxCastStart.position, size, 0, transform.position, 0, mask).collider != null)
            {
                foreach (var item in Ruins)
                {
                    Instantiate(poddonEffect, item.transform.position, Quaternion.identity);
                    Destroy(item.gameObject);
                }
                Instantiate(PoddonSource);
                // Mirrors the door horizontally from the lossy x scale, so any parent scale feeds
                // into the new local value.
                transform.localScale = new Vector2(transform.lossyScale.x * -1, transform.localScale.y);
                GetComponent<SpriteRenderer>().sprite = openDoor;
                // With the collider off, objects can pass through the opened door.
                GetComponent<Collider2D>().enabled = false;
                Instantiate(PunchDoorSource);
                Destroy(Outline);
                // Set last, after the whole opening sequence has run, so later frames skip it.
                opened = true;
            }
        }
    }

    private void OnDrawGizmos()
    {
        if(gizmos)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(BoxCastStart.position, size);
        }

    }
}
