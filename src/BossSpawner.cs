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
        // The fourth and fifth tiers have no bosses of their own.
        GameObject[] tierBosses = null;
        if (Tier == tiers.first)
        {
            tierBosses = bosses.BossesFirstTier;
        }
        else if (Tier == tiers.second)
        {
            tierBosses = bosses.BossesSexondTier;
        }
        else if (Tier == tiers.third)
        {
            tierBosses = bosses.BossesThirdTier;
        }
        if(tierBosses != null)
        {
            // The int overload excludes the maximum, so every index in the array is valid.
            int rnd = Random.Range(0, tierBosses.Length);

            Instantiate(tierBosses[rnd], transform.position, Quaternion.identity);
        }
    }
}
