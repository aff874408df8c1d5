/*
 * One disc in a chain of discs. A disc checks its angle only after previousDisc has reached its
 * target. RotateRing tweens the disc a quarter turn at a time, and a turn still under way blocks
 * new input.
 */
using UnityEngine;
using DG.Tweening;

public class SD_Disc : MonoBehaviour
{
    /// <summary>
    /// Compared against the z angle rounded to a whole degree: a z of 89.6 rounds to 90 and matches
    /// a desiredRotation of 90.
    /// </summary>
    public float desiredRotation;
    public bool rotationReached;
    Vector3 rotation;
    public SD_Disc previousDisc;

    bool rotating;

    public MeshRenderer block;

    public Material completedMaterial;
    public AudioClip rotateClip;

    /// <summary>
    /// Passed to DORotate as the tween's duration in seconds, so a larger value gives a slower
    /// turn.
    /// </summary>
    public float rotateSpeed = 2;

    void Update()
    {
        if (previousDisc == null)
        {
            // A disc with no previousDisc starts the chain and is always checked.
            CheckRotation();
        }
        else if (previousDisc.rotationReached)
        {
            CheckRotation();
        }
    }

    void CheckRotation()
    {
        // This overwrites the stored rotation with the live angle each frame, so the next quarter
        // turn adds to where the disc actually is.
        rotation = transform.rotation.eulerAngles;

        if (rotation.z > 360)
            rotation.z -= 360;
        if (rotation.z < -360)
            rotation.z += 360;
        transform.rotation = Quaternion.Euler(rotation);

        if (Mathf.RoundToInt(rotation.z) == desiredRotation)
        {
            // This class only ever sets rotationReached to true, so a solved disc stays solved
            // even if it is turned away.
            rotationReached = true;
            block.material = completedMaterial;
        }
    }

    public void RotateRing(int direction)
    {
        // A turn still under way finishes first, so each quarter turn starts on the grid.
        if (rotating)
            return;
        rotating = true;

        rotation += new Vector3(0, 0, 90 * direction);

        transform.DORotate(rotation, rotateSpeed).OnComplete(StoppedRotating);

        if (AudioManager.instance)
            AudioManager.instance.PlayOneShotSFX(rotateClip, 1, transform.position);
    }

    void StoppedRotating()
    {
        rotating = false;
    }
}
