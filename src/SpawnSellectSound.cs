/*
 * Plays the assigned audio source each time sellect is called.
 */
using UnityEngine;

public class SpawnSellectSound : MonoBehaviour
{
    [SerializeField]
    private AudioSource source;
    public void sellect()
    {
        source.Play();
    }
}
