/*
 * Drives a 2D player character: walking, jumping, facing and three directional melee attacks.
 * Update reads the jump and attack keys, FixedUpdate applies movement and resolves attack hits,
 * and LateUpdate copies the animator's current state into the attack flags that the next CheckHit
 * and PlayerHealth read. Attacks are started only by animator triggers, and the hit boxes act
 * while the animator is in a state whose name matches downAnim, rightAnim or upAnim. Input is
 * skipped while CanMoove is false or the sibling PlayerHealth reports ultVel.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private Vector3 lastSurvivePos;
    private bool getLastPos = false;

    [Header("health")]
    PlayerHealth playerHp { get => gameObject.GetComponent<PlayerHealth>(); }

    [Header("Shaders")]
    SpriteRenderer _renderer;

    [Header("moove")]
    public float speed;
    float horMoove;
    /// <summary>
    /// Public so PlayerHealth can steer the body during a dash; filled in Start.
    /// </summary>
    [HideInInspector] public Rigidbody2D _rb;
    public float jumpForce;
    bool isGrounded;

    [Header("Keys")]
    [SerializeField]
    Keys keys;

    [Header("reyCasts")]
    [SerializeField]
    Transform _rayPos;
    [SerializeField]
    LayerMask Ground;
    [SerializeField]
    Vector2 checkGroundDistance;

    public bool visGizm;

    [Header("flip")]
    bool isRight;

    bool isJumped;
    Animator anim;

    [Header("Source")]
    [SerializeField]
    GameObject JumpSource;

    [Space(15)]
    [Header("Attaks")]
    [SerializeField]
    Transform RightAttackPosition;
    [SerializeField]
    Vector2 RightAttackSize;
    [SerializeField]
    LayerMask HitMask;
    [SerializeField]
    int damageCoeff;
    [SerializeField]
    bool visibleRightGizmos;
    [SerializeField]
    bool visibleUpGizmos;
    [SerializeField]
    bool visibleDownGizmos;
    [SerializeField]
    Transform UpAttackPosition;
    [SerializeField]
    Vector2 UpAttackSize;
    [SerializeField]
    Transform DownAttackPosition;
    [SerializeField]
    Vector2 DownAttackSize;
    [SerializeField]
    float attackKnockBack;
    [SerializeField]
    AudioSource HitSound;
    [SerializeField]
    GameObject HitOrb;

    public bool CanMoove = true;
    public bool attackUp = false;
    public bool attackRight = false;
    public bool attackDown = false;
    [SerializeField]
    string downAnim;
    [SerializeField]
    string rightAnim;
    [SerializeField]
    string upAnim;

    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if(CanMoove && playerHp.ultVel == false)
        {
            Jump();

            if (playerHp.ultVel == false)
            {
                UseAttak();
            }
        }
    }
    void FixedUpdate()
    {
        if (CanMoove && playerHp.ultVel == false)
        {
            // Reads isGrounded as last set by Jump in Update.
            anim.SetBool("Fall", !isGrounded);
            GetWalkInput();
            Moove();
            CheckHit();
        }
    }
    private void LateUpdate()
    {
        // The flags mirror the animator's base layer every frame, and an attack stays live for as
        // long as its state plays, so CheckHit can strike on several physics steps of one swing.
        attackDown = anim.GetCurrentAnimatorStateInfo(0).IsName(downAnim);
        attackRight = anim.GetCurrentAnimatorStateInfo(0).IsName(rightAnim);
        attackUp = anim.GetCurrentAnimatorStateInfo(0).IsName(upAnim);

        // On the first locked frame the position is stored, and every later locked frame snaps the
        // body back to it, holding it in place against physics.
        if (!CanMoove)
        {
            if (!getLastPos)
            {
                lastSurvivePos = transform.position;
                getLastPos = true;
            }

            transform.position = lastSurvivePos;
        }
    }

    void GetWalkInput()
    {
        // Gives speed in units per second with a fixed scale: speed 5 and a 0.02 s step give 5 *
        // 100 * 0.02 = 10 at full axis.
        horMoove = Input.GetAxis("Horizontal") * speed * 100f * Time.fixedDeltaTime;
    }

    void Moove()
    {
        // Reads the velocity from before this step's assignment, so running starts one physics
        // step after horizontal motion begins.
        if(_rb.velocity.x != 0 && isGrounded == true)
        {
            anim.SetBool("isRunning", true);
        }
        else
        {
            anim.SetBool("isRunning", false);
        }

        // Horizontal velocity is overwritten each step while vertical velocity is kept, so
        // sideways forces such as the attack knockback last only until the next step.
        _rb.velocity = new Vector2(horMoove, _rb.velocity.y);

        // Flips whenever input points against the current facing; zero input leaves facing
        // unchanged.
        if(horMoove > 0 && isRight)
        {
            Flip();
        }
        if (horMoove < 0 && !isRight)
        {
            Flip();
        }
    }

    void Jump()
    {
        // A zero-distance BoxCast is an overlap test of a box of size checkGroundDistance centred
        // on _rayPos against the Ground layers; the direction argument has no effect at distance
        // 0.
        RaycastHit2D ray = Physics2D.BoxCast((Vector2)_rayPos.position, checkGroundDistance, 0f, (Vector2)_rayPos.position, 0, Ground);
        // The collider converts to true only when one was found.
        isGrounded = ray.collider;

        if (isGrounded && Input.GetKeyDown(KeyCode.Z))
        {
            Instantiate(JumpSource);
            isJumped = true;
            anim.SetTrigger("JumpUp");
            // Jump speed uses the fixed step as a constant factor even though this runs in Update,
            // e.g. jumpForce 8 with a 0.02 s step gives 16.
            _rb.velocity = new Vector2(_rb.velocity.x, jumpForce * 100 * Time.fixedDeltaTime);
        }
        else if (!isGrounded && !isJumped)
        {
            anim.SetBool("Fall", true);
        }

        if (isGrounded)
        {
            isJumped = true;
            anim.SetBool("Fall", false);
        }
    }

    void Flip()
    {
        // Negating the x scale mirrors the sprite and its child transforms, so the attack
        // positions swap sides with the facing.
        isRight = !isRight;
        Vector2 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;
    }

    void UseAttak()
    {
        // Up wins over Down when both arrows are held, because the second branch checks Up first;
        // X alone gives the side attack.
        if (Input.GetKeyDown(KeyCode.X) && !Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow))
        {
            AttakAnim();
        }
        else
        if (Input.GetKeyDown(KeyCode.X) && Input.GetKey(KeyCode.UpArrow))
        {
            AttakAnimUp();
        }
        else
        if (Input.GetKeyDown(KeyCode.X) && Input.GetKey(KeyCode.DownArrow)){
            AttakAnimDown();
        }
    }

    void AttakAnim()
    {
        // Triggers only start animations; damage comes from CheckHit once LateUpdate sees the
        // matching state.
        anim.SetTrigger("attakRight");
    }

    void AttakAnimUp()
    {
        anim.SetTrigger("attakUp");
    }

    void AttakAnimDown()
    {
        anim.SetTrigger("attakDown");
    }

    void CheckHit()
    {
        // At most one direction is checked per step, in the order right, down, up.
        if (attackRight)
        {
            // A zero-distance BoxCastAll returns every HitMask collider overlapping the box.
            RaycastHit2D[] hits = Physics2D.BoxCastAll((Vector2)RightAttackPosition.position, RightAttackSize, 0, transform.position, 0, HitMask);

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider != null)
                {
                    // Every overlapped collider bounces the player and plays the sound. Only
                    // Enemy-tagged ones take damage, fill the ult bar and count toward healing, so
                    // an Enemy-tagged object must carry EnemyHealth.
                    if (hit.collider.gameObject.tag == "Enemy")
                    {
                        playerHp.FirstCharUltFill.fillAmount += playerHp.salaryForHit;
                        // Integer Random.Range excludes its upper bound, so each offset is a whole
                        // number from -3 to 2.
                        Instantiate(HitOrb, new Vector2(transform.position.x + UnityEngine.Random.Range(-3, 3), transform.position.y + UnityEngine.Random.Range(-3, 3)), Quaternion.identity);
                        playerHp.Heal();
                        hit.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff);
                    }
                    // Pushes away from the facing side: a positive x scale pushes left.
                    if (transform.localScale.x > 0)
                    {
                        _rb.AddForce(Vector2.left * attackKnockBack);
                    }
                    else
                    {
                        _rb.AddForce(Vector2.right * attackKnockBack);
                    }
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        }
        else if (attackDown)
        {
            RaycastHit2D[] hits = Physics2D.BoxCastAll((Vector2)DownAttackPosition.position, DownAttackSize, 0, transform.position, 0, HitMask);

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "Enemy")
                    {
                        playerHp.FirstCharUltFill.fillAmount += playerHp.salaryForHit;
                        playerHp.Heal();
                        hit.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff);
                    }
                    // Striking downward launches the player upward at full jump speed.
                    _rb.velocity = new Vector2(_rb.velocity.x, jumpForce * 100 * Time.fixedDeltaTime);
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        }
        else if (attackUp)
        {
            RaycastHit2D[] hits = Physics2D.BoxCastAll((Vector2)UpAttackPosition.position, UpAttackSize, 0, transform.position, 0, HitMask);

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "Enemy")
                    {
                        playerHp.FirstCharUltFill.fillAmount += playerHp.salaryForHit;
                        playerHp.Heal();
                        hit.collider.GetComponent<EnemyHealth>().TakeDamage(damageCoeff);
                    }
                    // Striking upward pushes the player down at half the jump speed, e.g. -8 for
                    // jumpForce 8 with a 0.02 s step.
                    _rb.velocity = new Vector2(_rb.velocity.x, -jumpForce * 50 * Time.fixedDeltaTime);
                    anim.SetTrigger("OffAttak");
                    HitSound.Play();
                }
            }
        }
    }

    /// <summary>
    /// Draws the ground box and the three hit boxes in the editor, each behind its own toggle.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (visGizm)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(_rayPos.position, checkGroundDistance);
        }
        if (visibleRightGizmos)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(RightAttackPosition.position, RightAttackSize);
        }
        if (visibleUpGizmos)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawCube(UpAttackPosition.position, UpAttackSize);
        }
        if (visibleDownGizmos)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(DownAttackPosition.position, DownAttackSize);
        }
    }
}
