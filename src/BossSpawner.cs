using UnityEngine;

/// <summary>
/// Spawns a random boss for its tier when it starts.
/// </summary>
public class BossSpawner : MonoBehaviour
{
    enum tiers
    {
        first = 0,
        second = 1,
        third = 2,
        fourth = 3,
        fifth = 4,
    }
    public RoomFabs bosses;

    [SerializeField]
    private tiers Tier;
    // Start is called before the first frame update
    void Start()
    {
        // Only the first tier spawns anything, and the other tiers do nothing.
        if(Tier == 0)
        {
            // The int overload excludes the maximum, so every index in the array is valid.
            int rnd = Random.Range(0, bosses.BossesFirstTier.Length);

            Instantiate(bosses.BossesFirstTier[rnd], transform.position, Quaternion.identity);
        }
    }
}
