/*
 * Unloop stops each listed particle system from looping and schedules this object's destruction
 * three seconds later.
 */
using UnityEngine;

public class UnLoopingParticles : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] _particleSystem;
    public void Unloop()
    {
        foreach(ParticleSystem _currenParticle in _particleSystem)
        {
            _currenParticle.loop = false;
            Destroy(gameObject,3f);
        }
    }
}
