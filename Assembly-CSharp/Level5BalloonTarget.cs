/*
 * Balloon tied by a line to a dropable platform. The line stays attached to the balloon as it
 * moves. When the balloon is popped, the platform falls, the balloon stops colliding and vanishes,
 * and a random pop sound plays.
 */
using UnityEngine;

public class Level5BalloonTarget : AT_Target {
    [SerializeField] private DropablePlatform platformToDrop;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private LineRenderer line;
    [SerializeField] private Transform lineEnd;
    [SerializeField] private GameObject mesh;
    [SerializeField] private Dissolver dissolver;
    [SerializeField] private Collider col;
    private void Awake() {
        //initialise line

        line.SetPosition(0, transform.position);

        // The far end of the line goes to lineEnd if one is set, otherwise to the platform's own
        // position.
        if (lineEnd)
            line.SetPosition(1, lineEnd.position);
        else
            line.SetPosition(1, platformToDrop.transform.position);

        //grabs component if missing

        if (!col)
            col = GetComponent<Collider>();

    }

    private void Update () {
        // Only the balloon's end is updated; the far end stays where Awake put it.
        if (line) line.SetPosition(0, transform.position);

    }

    /// <summary>
    /// Can be fired from the inspector's context menu to test a hit.
    /// </summary>
    [ContextMenu("TestHit")]
    public override void BeenHit () {
        BalloonParticleManager.instance.SpawnParticles(transform.position + Vector3.up);
        platformToDrop.DropPlatform();
        
        //disables line and turns off collision
        if (line) line.enabled = false;
        // Turning off the collider keeps the balloon from being hit, and the platform from being
        // dropped, a second time.
        if (col) col.enabled = false;

        //if a dissolve component - dissolves, otherwise it just disables the mesh
        if (dissolver)
            dissolver.Begin();
        else
            mesh.SetActive(false);

        //pops and drops platform
        AudioManager.instance.PlayOneShotSFX(sfx[Random.Range(0, sfx.Length)], 1, transform.position);
        // Random.Range with ints excludes its upper bound, so the pick above covers every clip
        // from 0 to sfx.Length - 1.
        base.BeenHit();

    }
}
