/*
 * Asset listing room prefabs, a maxInt and a minStr value, and boss prefab arrays for three tiers.
 */
using UnityEngine;

[CreateAssetMenu]
public class RoomFabs : ScriptableObject
{
    public GameObject[] rooms;
    public int maxInt;
    public string minStr;

    public GameObject[] BossesFirstTier;
    public GameObject[] BossesSexondTier;
    public GameObject[] BossesThirdTier;
}
