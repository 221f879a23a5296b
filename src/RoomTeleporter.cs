/*
 * Slides each button in btns toward its matching pose while IsActivated is true, and back to its
 * starting spot otherwise, easing by speed times the fixed step each physics update.
 */
using UnityEngine;

public class RoomTeleporter : MonoBehaviour
{
    [SerializeField] private Transform[] poses;
    [SerializeField] private Vector2[] startPoses;
    [SerializeField] private GameObject[] btns;
    [SerializeField] private float speed;


    public bool IsActivated = false;
    void Start()
    {
        // The arrays are matched by index, and btns and startPoses must be at least as long as
        // poses. Each pose is lined up with its button's x, so buttons move only vertically.
        for (int i = 0; i < poses.Length; i++)
        {
            startPoses[i] = btns[i].transform.position;
            poses[i].transform.position = new Vector3(btns[i].transform.position.x, poses[i].transform.position.y, poses[i].transform.position.z);
        }
    }

    public void Change()
    {
    }

    public void FixedUpdate()
    {
        if(IsActivated)
        {
            MooveToPoints();
            return;
        }

        if(!IsActivated)
        {
            MooveToBack();
        }
    }

    void MooveToPoints()
    {
        for(int i = 0; i < poses.Length; i++)
        {
            btns[i].transform.position = Vector2.Lerp(btns[i].transform.position, poses[i].transform.position, speed * Time.fixedDeltaTime);
        }
    }
    void MooveToBack()
    {
        for (int i = 0; i < poses.Length; i++)
        {
            btns[i].transform.position = Vector2.Lerp(btns[i].transform.position, startPoses[i], speed * Time.fixedDeltaTime);
        }
    }
}
