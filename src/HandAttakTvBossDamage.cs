/*
 * Deals 2 damage, with false as the second argument, to a Player-tagged collider that enters this
 * trigger.
 */
using UnityEngine;

public class HandAttakTvBossDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(2, false);
        }
    }
}
