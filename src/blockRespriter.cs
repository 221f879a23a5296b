/*
 * Picks a tile sprite for a block based on which of its four sides have neighbouring blocks. Start
 * box-casts once at four side anchors, using a box 95% of the block's scale, and stores each
 * result as a bool. LateUpdate then maps those four bools to one of sixteen sprites every frame.
 * Because the casts run only in Start, blocks added or removed later do not change the flags, but
 * flags edited in the inspector during play do change the sprite.
 */
using UnityEngine;

public class blockRespriter : MonoBehaviour
{
    [SerializeField]
    private Sprite Base;
    [SerializeField]
    private Sprite All;
    [SerializeField]
    private Sprite Left;
    [SerializeField]
    private Sprite Right;
    [SerializeField]
    private Sprite Up;
    [SerializeField]
    private Sprite Down;
    [SerializeField]
    private Sprite LeftRight;
    [SerializeField]
    private Sprite UpDown;
    [SerializeField]
    private Sprite LeftUp;
    [SerializeField]
    private Sprite LeftDown;
    [SerializeField]
    private Sprite LeftUpDown;
    [SerializeField]
    private Sprite LeftRightDown;
    [SerializeField]
    private Sprite LeftRightUp;
    [SerializeField]
    private Sprite RightUp;
    [SerializeField]
    private Sprite RightDown;
    [SerializeField]
    private Sprite RightUpDown;
    /// <summary>
    /// Shows the four cast boxes in the scene view.
    /// </summary>
    [SerializeField]
    private bool renderHits;
    [SerializeField]
    private Transform leftPos;
    [SerializeField]
    private Transform rightPos;
    [SerializeField]
    private Transform upPos;
    [SerializeField]
    private Transform downPos;
    [SerializeField]
    private LayerMask block;
    /// <summary>
    /// Neighbour flags; Start overwrites all four, so inspector values set before play are
    /// replaced.
    /// </summary>
    [SerializeField]
    private bool right;
    [SerializeField]
    private bool left;
    [SerializeField]
    private bool up;
    [SerializeField]
    private bool down;

    private SpriteRenderer renderer;

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();  
        // With a distance of 0 each cast is an overlap test at its anchor; e.g. a block of scale 1
        // tests a 0.95 by 0.95 box.
        RaycastHit2D right = Physics2D.BoxCast(rightPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f), 0, rightPos.position, 0, block);
        RaycastHit2D left = Physics2D.BoxCast(leftPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f), 0, leftPos.position, 0, block);
        RaycastHit2D up = Physics2D.BoxCast(upPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f), 0, upPos.position, 0, block);
        RaycastHit2D down = Physics2D.BoxCast(downPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f), 0, downPos.position, 0, block);

        // RaycastHit2D converts to true when it hit a collider, so each flag is true when
        // something on the block layer sits at that anchor.
        this.right = right;
        this.left = left;
        this.up = up;
        this.down = down;
    }
    private void LateUpdate()
    {
        // Reapplied every frame, so flag changes made during play show up right away.
        setSprite();
    }

    /// <summary>
    /// Every branch tests all four flags, so exactly one branch matches each of the sixteen
    /// combinations; e.g. right and down alone picks RightDown, and no neighbours picks Base.
    /// </summary>
    private void setSprite()
    {
        if(right && left && up && down)
        {
            renderer.sprite = All;
        }
        else if(!right && !left  && !up && !down)
        {
            renderer.sprite =  Base;
        }
        else if(right && !left && !up && !down)
        {
            renderer.sprite = Right;
        }
        else if (!right && left && !up && !down)
        {
            renderer.sprite = Left;
        }
        else if (!right && !left && up && !down)
        {
            renderer.sprite = Up;
        }
        else if (!right && !left && !up && down)
        {
            renderer.sprite = Down;
        }
        else if(right && left && !up && !down)
        {
            renderer.sprite = LeftRight; 
        }
        else if(right && !left && up && !down)
        {
            renderer.sprite = RightUp;
        }
        else if (right && !left && !up && down)
        {
            renderer.sprite = RightDown;
        }
        else if(!right && left && !up && down)
        {
            renderer.sprite = LeftDown;
        }
        else if (!right && left && up && !down)
        {
            renderer.sprite = LeftUp;
        }
        else if(right && left && up && !down)
        {
            renderer.sprite = LeftRightUp;
        }
        else if (right && left && !up && down)
        {
            renderer.sprite = LeftRightDown;
        }
        else if (right && !left && up && down)
        {
            renderer.sprite = RightUpDown;
        }
        else if (!right && !left && up && down)
        {
            renderer.sprite = UpDown;
        }
        else if (!right && left && up && down)
        {
            renderer.sprite = LeftUpDown;
        }
    }

    private void OnDrawGizmos()
    {
        if(renderHits)
        {
            Gizmos.color = Color.yellow;
            // Draws the same boxes that Start casts, sized from the local scale times 0.95.
            Gizmos.DrawCube(leftPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(rightPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(upPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(downPos.position, transform.localScale * 0.95f);
        }
    }
}
