/*
 * Holds a public Language index on a scene object, with no logic of its own.
 */
using UnityEngine;
using TMPro;

public class DataStorage : MonoBehaviour
{
    public int Language;
}
