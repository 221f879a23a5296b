/*
 * Holds a public CanSwap flag for other code to read, with no logic of its own.
 */
using UnityEngine;

public class canSwapRoomCheck : MonoBehaviour
{
    public bool CanSwap;
}
