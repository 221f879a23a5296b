/*
 * Steps a block through damage sprites and destroys the block once the damage goes past the last
 * sprite.
 */
using UnityEngine;

public class BlockHealth : MonoBehaviour
{
    [SerializeField]
    private int hp;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private int curSprite;

    public void TakeDamage(int damage)
    {
        curSprite += damage;
        // With 3 sprites, index 1 plus damage 2 gives 3, so the block is destroyed before the
        // sprite array is indexed.
        if(curSprite >= sprites.Length)
        {
            Destroy(gameObject);
            return;
        }
        GetComponent<SpriteRenderer>().sprite = sprites[curSprite];
    }
}
