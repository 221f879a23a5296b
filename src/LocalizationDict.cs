/*
 * Asset holding Ru and En arrays of strings, edited as multi-line text.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "LocalizationDict", menuName = "Scriptable Objects/LocalizationDict")]
public class LocalizationDict : ScriptableObject
{
    [TextArea]
    public string[] Ru;

    [TextArea]
    public string[] En;
}
