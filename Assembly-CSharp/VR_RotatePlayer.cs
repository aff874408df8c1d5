/*
 * Turns its object by a fixed yaw step when a SteamVR stick is pushed past 0.2 left or right. It
 * then ignores the stick until it returns near center.
 */
using UnityEngine;
using Valve.VR;

public class VR_RotatePlayer : MonoBehaviour
{
    public SteamVR_Input_Sources inputSource;
    public SteamVR_Action_Vector2 rotatePlayerAction;

    public float lerpTime;
    /// <summary>
    /// Degrees turned per step. With 30, pushing the stick left to x = -0.5 turns -30 degrees.
    /// </summary>
    public float rotAngle;

    private int direction;

    private bool justRotated;

    private float xVal;

    private Quaternion startRot, endRot;

    void Update()
    {
        if (!justRotated)
        {
            direction = 0;
            xVal = rotatePlayerAction.GetAxis(inputSource).x;
            // A value of exactly 0.2 counts as neutral in both directions.
            if (xVal > 0.2f)
            {
                direction = 1;
            }
            else if (xVal < -0.2f)
            {
                direction = -1;
            }

            if (direction != 0)
            {
                RotatePlayer(direction);
            }
        }
        else
        {
            // Another turn needs the stick back inside the 0.2 threshold.
            if (Mathf.Abs(rotatePlayerAction.GetAxis(inputSource).x) <= 0.2f)
            {
                justRotated = false;
            }
        }
    }

    void RotatePlayer(int dir)
    {
        // Setting the flag first blocks another step until the stick recenters.
        justRotated = true;

        endRot = this.transform.rotation;
        // The angle is not truncated, so fractional rotAngle values apply fully.
        endRot.eulerAngles += new Vector3(0, dir * rotAngle, 0);
        this.transform.rotation = endRot;
    }
}
