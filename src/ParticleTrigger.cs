/*
 * runEffect restarts every particle system in ParticleTarget when Playing is set, stopping running
 * ones first so each replays from the start; otherwise it stops them all.
 */
using UnityEngine;

public class ParticleTrigger : BaseTrigger
{
    public ParticleSystem[] ParticleTarget;
    public bool Playing;

    public override void runEffect()
    {
        if (Playing)
        {
            for (int i = 0; i < ParticleTarget.Length; i++)
            {
                if (ParticleTarget[i].isPlaying) ParticleTarget[i].Stop();
                ParticleTarget[i].Play();
            }
        }
        else
        {
            for (int i = 0; i < ParticleTarget.Length; i++)
            {
                ParticleTarget[i].Stop();
            }
        }
    }
}
