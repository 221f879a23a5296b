/*
 * Cycles a SpriteRenderer through a sprite array, holding each sprite for the matching StartTime
 * entry, or for StartTime[0] every time when OneTimer is set.
 */
using UnityEngine;

public class FastAnimator : MonoBehaviour
{
    private SpriteRenderer _renderer;

    [SerializeField]
    private Sprite[] sprtes;

    private int lastFrame;
    private float curTime;
    [SerializeField]
    private float[] StartTime;
    [SerializeField]
    private bool OneTimer;


    private void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        // Pulls the index back into range if it is ever past the end of the array.
        if(lastFrame > sprtes.Length - 1)
        {
            lastFrame = 0;
        }
        // When the timer runs out the frame advances, wrapping to 0 after the last sprite.
        if (curTime <= 0)
        {
            if(lastFrame < sprtes.Length - 1)
            {
                lastFrame ++;
            }
            else
            {
                lastFrame = 0;
            }

            // The timer is taken from the sprite that is shown next.
            if (!OneTimer)
            {
                // StartTime needs at least as many entries as sprtes on this path.
                curTime = StartTime[lastFrame];
            }
            else
            {
                curTime = StartTime[0];
            }
        }
        else
        {
            // e.g. a hold of 0.1 with 0.02 steps shows the sprite for about six steps, counting
            // the one that switched to it.
            curTime -= Time.fixedDeltaTime;
        }

        _renderer.sprite = sprtes[lastFrame];
    }
}
