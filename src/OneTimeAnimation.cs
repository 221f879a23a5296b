/*
 * Plays the sprites once. CurTime starts at 0, so the first step already shows sprites[1]; the
 * frame then advances about every StartTime seconds and stays on the last sprite.
 */
using UnityEngine;

public class OneTimeAnimation : MonoBehaviour
{
    SpriteRenderer renderer;
    [SerializeField] float StartTime;
    float CurTime;
    [SerializeField] Sprite[] sprites;
    int curFrame;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }
    void FixedUpdate()
    {
        if(CurTime <= 0)
        {
            if(curFrame < sprites.Length-1)
            {
                curFrame += 1;
                renderer.sprite = sprites[curFrame];
                CurTime = StartTime;
            }
        }
        CurTime -= Time.fixedDeltaTime;
    }
}
