/*
 * Flies toward the player with a speed that grows by 2 each second, then spawns the source prefab
 * and destroys itself on arrival.
 */
using UnityEngine;

public class HealEffect : MonoBehaviour
{
    private Transform player;

    private float speed;

    [SerializeField]
    private GameObject source;

    private void Start()
    {
        player = FindObjectOfType<PlayerController>().transform;
    }

    private void FixedUpdate()
    {
        speed += Time.fixedDeltaTime * 2;
        transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.fixedDeltaTime);
        // MoveTowards lands exactly on the target once the step covers the gap, so this equality
        // check succeeds on arrival.
        if(transform.position == player.transform.position)
        {
            Instantiate(source);
            Destroy(gameObject);
        }
    }
}
