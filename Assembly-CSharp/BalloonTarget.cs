/*
 * Handles a hit on a balloon target: it bursts with particles and sound, stops taking collisions,
 * and dissolves if it has a Dissolver. ResetTarget reverses each of these steps.
 */
using UnityEngine;

public class BalloonTarget : AT_Target
{
    [SerializeField] private AudioClip sfx;
    [SerializeField] private Dissolver dissolver;
    [SerializeField] private MeshCollider col;

    public override void BeenHit () {
        // The particles spawn two units above the balloon's pivot.
        BalloonParticleManager.instance.SpawnParticles(transform.position + new Vector3(0, 2, 0));
        AudioManager.instance.PlayOneShotSFX(sfx, 1, transform.position);
        col.enabled = false;

        if (dissolver) dissolver.Begin();

        base.BeenHit();
    }

    public override void ResetTarget () {
        if (dissolver)
            dissolver.Reverse();
        col.enabled = true;
        base.ResetTarget();
    }
}
