/*
 * Gives the SpriteRenderer a random sprite from the array at start.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    [SerializeField] private Sprite[] sprite;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprite[Random.Range(0, sprite.Length)];
    }
}
