/*
 * Moves the player and the main camera to coordinate[i] when teleport is called, keeping the
 * camera's z at -10.
 */
using UnityEngine;
public class TeleportToRoom : MonoBehaviour
{
    [SerializeField]
    private Vector2[] coordinate;
    [SerializeField]
    private int i;
    private canSwapRoomCheck chek;
    private void Start()
    {
        chek = FindObjectOfType<canSwapRoomCheck>();
    }
    public void teleport()
    {
        FindObjectOfType<PlayerController>().transform.position = coordinate[i];
        Camera.main.transform.position = new Vector3(coordinate[i].x, coordinate[i].y, -10);
    }
}
