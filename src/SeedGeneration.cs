/*
 * Reads a digit seed from an input field each physics step and splits it into three-digit room
 * indices, each capped at a limit taken from RoomFabs. On a button press it loads the Game scene
 * and spawns one room prefab per index at the matching position. The random option draws every
 * index from 0 to the limit instead. isCorrectSeed is recomputed each step and gates both the
 * start button and the seeded spawn. Spawning is scheduled with Invoke a tenth of a second after
 * the load call.
 */
using UnityEngine;
using TMPro;
public class SeedGeneration : MonoBehaviour
{
    [SerializeField]
    private string seed;
    [SerializeField]
    private string[] miniSeed;
    [SerializeField]
    private int[] miniSeedInt;
    [SerializeField]
    private int needChar;
    [SerializeField]
    private TMP_InputField field;
    [SerializeField]
    private bool isCorrectSeed;
    public RoomFabs roomFabs;
    [SerializeField]
    private int[] id;
    [SerializeField]
    private Vector2[] poses;
    private int limit;
    private string stringLimit;
    [SerializeField]
    private int[] RandomSeed;

    private void Start()
    {
        // Keeps this object alive across the scene load, so the delayed Invoke calls still find it
        // and its arrays in the Game scene.
        DontDestroyOnLoad(gameObject);
    }


    private void FixedUpdate()
    {
        limit = roomFabs.maxInt;
        stringLimit = roomFabs.minStr;
        seed = field.text;
        // Any character outside 0 to 9 empties the whole field. The loop bound rereads the field
        // length, so the loop ends once the field is cleared, while seed still holds the text read
        // before.
        for (int i = 0; i < field.text.Length; i++)
        {
            if (seed.Substring(i, 1) != 0.ToString())
            {
                if (seed.Substring(i, 1) != 1.ToString())
                {
                    if (seed.Substring(i, 1) != 2.ToString())
                    {
                        if (seed.Substring(i, 1) != 3.ToString())
                        {
                            if (seed.Substring(i, 1) != 4.ToString())
                            {
                                if (seed.Substring(i, 1) != 5.ToString())
                                {
                                    if (seed.Substring(i, 1) != 6.ToString())
                                    {
                                        if (seed.Substring(i, 1) != 7.ToString())
                                        {
                                            if (seed.Substring(i, 1) != 8.ToString())
                                            {
                                                if (seed.Substring(i, 1) != 9.ToString())
                                                {
                                                    field.text = "";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // A seed is valid only at exactly needChar digits, and miniSeed.Length times 3 must not
        // exceed needChar. For example, with needChar 9 and three slots, 042117300 splits into 42,
        // 117 and 300, and 300 becomes limit if limit is below it.
        if (field.text.Length == needChar)
        {
            isCorrectSeed = true;
            for (int j = 0; j < miniSeed.Length; j++)
            {
                miniSeed[j] = seed.Substring((j * 3), 3);
                miniSeedInt[j] = int.Parse(miniSeed[j]);
                if (miniSeedInt[j] > limit)
                {
                    miniSeed[j] = stringLimit;
                    miniSeedInt[j] = limit;
                }
            }
        }
        else
        {
            isCorrectSeed = false;
        }
    }
    public void touchStart()
    {
        if (isCorrectSeed)
        {
            Application.LoadLevel("Game");
            Invoke("startGame",0.1f);
        }
    }
    public void touchRandom()
    {
        Application.LoadLevel("Game");
        Invoke("RandomSeedStart", 0.1f);
    }

    public void startGame()
    {
        if (isCorrectSeed)
        {
            for (int i=0; i < miniSeedInt.Length; i++)
            {
                    Instantiate(roomFabs.rooms[miniSeedInt[i]], poses[i], Quaternion.identity);
            }
        }
    }
    public void RandomSeedStart()
    {
        for (int i = 0; i < RandomSeed.Length; i++)
        {
            // Integer Random.Range excludes its upper bound, so limit + 1 lets limit itself be
            // drawn; limit is whatever the last physics step read from roomFabs.
            RandomSeed[i] = Random.Range(0, limit + 1);
            Instantiate(roomFabs.rooms[RandomSeed[i]], poses[i], Quaternion.identity);
        }
    }
}
