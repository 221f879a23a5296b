/*
 * Runs this object's particle system at the playBack speed for the first second, then resets it to
 * normal speed.
 */
using UnityEngine;

public class StartPlayBack : MonoBehaviour
{
    public float playBack;
    private void Start()
    {
        GetComponent<ParticleSystem>().playbackSpeed = playBack;
        Invoke("DePlayBack", 1f);
    }
    private void DePlayBack()
    {
        GetComponent<ParticleSystem>().playbackSpeed = 1;
    }

}
