/*
 * Drives a room's teleporter each frame. A box cast around the child checkInRoom marker checks
 * whether colliders on mask remain, which selects the light and sprite. A second cast checks
 * whether the player stands at the teleporter. While the player is in this room, it allows room
 * swapping and enables the RoomTeleporter only when the room is cleaned and the player is touching
 * it.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    private RoomTeleporter Btns;
    [SerializeField]
    private bool Compare;
    private PlayerController player;
    [SerializeField]
    private float notmaldist;
    private checkInRoom checkInRoom;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private GameObject[] lights;
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private bool cleaned;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private LayerMask playerMask;
    [SerializeField]
    private Vector2 checkCollideSize;
    [SerializeField]
    private Transform startCheckCollide;
    private canSwapRoomCheck check;
    [SerializeField]
    private Transform checkCleaned
    {
        get
        {
            return GetComponentInChildren<checkInRoom>().transform;
        }
    }

    public bool visSize;
    public bool visCollidePlayerSize;
    private void Start()
    {
        checkInRoom = GetComponentInChildren<checkInRoom>();
        player = FindObjectOfType<PlayerController>();
        Btns = FindObjectOfType<RoomTeleporter>();
        check = FindObjectOfType<canSwapRoomCheck>();

    }
    private void LateUpdate()
    {
        RaycastHit2D cleanedorno = Physics2D.BoxCast(checkCleaned.position, size, 0, checkCleaned.position, 0, mask);
        // No collider found in the box means the room counts as cleaned.
        cleaned = !cleanedorno.collider;
        if (checkInRoom.InRoom)
        {
            if (cleaned)
            {
                // Cleaned turns on lights[0] with sprites[1], otherwise lights[1] with sprites[0],
                // so both arrays need at least two entries.
                lights[1].SetActive(false);
                lights[0].SetActive(true);
                GetComponent<SpriteRenderer>().sprite = sprites[1];
            }
            else
            {
                lights[0].SetActive(false);
                lights[1].SetActive(true);
                GetComponent<SpriteRenderer>().sprite = sprites[0];
            }
        }
        if (Physics2D.BoxCast(startCheckCollide.position, checkCollideSize, 0, transform.position, 0, playerMask).collider != null)
        {
            Compare = true;
        }
        else
        {
            Compare = false;
        }
        // Only the teleporter whose room holds the player writes to the shared RoomTeleporter and
        // canSwapRoomCheck; the others leave those values untouched.
        if (checkInRoom.InRoom)
        {
            check.CanSwap = true;
            if (Compare && cleaned == true)
            {
                Btns.IsActivated = true;
            }
            else
            {
                Btns.IsActivated = false;
            }
        }
    }
    private void OnDrawGizmos()
    {
        if (visSize)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(checkCleaned.position, size);
        }
        if (visCollidePlayerSize)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(startCheckCollide.position, checkCollideSize);
        }
    }
}
