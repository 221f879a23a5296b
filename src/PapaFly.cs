/*
 * Flying creature with two modes: Transform chases the Player-tagged object, while enemy wanders
 * between random poses and damages what its attack box finds on mask each fixed step.
 */
using UnityEngine;

public class PapaFly : MonoBehaviour
{
    public Transform _transform;
    public Logic logic;
    [SerializeField] float speed;
    [SerializeField] float speedRand;
    Transform Player;
    [Header("toEnemy")]
    [SerializeField] Transform[] poses;
    Transform target;
    [SerializeField] int damage;
    [SerializeField] Vector2 attackSize;
    [SerializeField] LayerMask mask;
    public bool visibleGizmos;
    void Start()
    {
        if(logic == Logic.enemy)
        {
            target = poses[Random.Range(0, poses.Length)];
        }
        _transform = gameObject.transform;
        // Each instance gets its own speed; for example, base 3 with speedRand 0.5 yields a value
        // between 2.5 and 3.5.
        speed += Random.Range(-speedRand, speedRand);
        Player = GameObject.FindWithTag("Player").transform;
    }
    public void FixedUpdate()
    {
        // Both modes stop moving once the Player reference is gone.
        if (Player != null)
        {
            if (logic == Logic.Transform)
            {
                tranformVoid();
            }
            else if (logic == Logic.enemy)
            {
                EnemyVoid();
            }
        }
    }


    private void tranformVoid()
    {
        transform.MooveTowords(Player, speed);
    }
    private void EnemyVoid()
    {
        // MoveTowards lands exactly on the target, so this equality holds on arrival; the new pick
        // may be the same pose, in which case the next step picks again.
        if(transform.position == target.transform.position)
        {
            target = poses[Random.Range(0, poses.Length)];
        }
        transform.MooveTowords(target.transform, speed);
        var hit = Physics2D.BoxCast(transform.position, attackSize, 0,transform.position, 0, mask);
        if(hit.collider != null)
        {
            // Applied on every fixed step the box overlaps, so damage repeats for as long as
            // contact lasts.
            hit.collider.gameObject.GetComponent<PlayerHealth>().TakeDamage(damage, false);
        }
    }
    void OnDrawGizmos() 
    {
        if(visibleGizmos)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(transform.position, attackSize);
        }
    }
    public enum Logic
    {
        Transform,
        enemy,
    }

}
