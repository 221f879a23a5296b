/*
 * Lowers an audio source's volume linearly as the Player-tagged object moves away, and destroys
 * this object once that player is gone.
 */
using UnityEngine;

public class DinamicTorchSound : MonoBehaviour
{
    private float distance;

    private Transform player;

    private AudioSource source;
    [SerializeField]
    private float Coeff;
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        source = GetComponent<AudioSource>();
    }

    private void LateUpdate()
    {
        if (player != null)
        {
            distance = Vector2.Distance(player.position, transform.position);
            // Volume is 1 - distance*Coeff; e.g. Coeff 0.1 at distance 5 gives 0.5, and the value
            // reaches 0 at distance 10.
            source.volume = -distance * Coeff + 1;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
