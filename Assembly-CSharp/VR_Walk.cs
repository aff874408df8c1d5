using UnityEngine;
using Valve.VR;

public class VR_Walk : MonoBehaviour
{
    //Our world start position
    private Vector3 startPos;

    //Our world end position
    private Vector3 endPos;

    //our world normalized direction
    private Vector3 direction;

    //magnitude of the direction
    private float dirMag;

    //our player
    public GameObject player;

    //the walking speed
    public float speed;


    public float movementDeadZone = 0.2f;

    [HideInInspector]
    public bool canMove;

    /// <summary>
    /// Both methods return early unless canMove is set; it is hidden in the Inspector, so something
    /// else must set it.
    /// </summary>
    public void BeginWalk()
    {
        //We see if we can even move first
        if (!canMove)
        {
            return;
        }

        //set our start
        startPos = this.transform.position;

        //we keep our y to zero, because we don't 
        //want to float around
        startPos.y = 0f;
    }

    public void ContinueWalk()
    {
        //We see if we can even move first
        if (!canMove)
        {
            return;
        }

        //set the end
        endPos = this.transform.position;

        //we keep our y to zero, because we don't 
        //want to float around
        endPos.y = 0f;

        //calculate our direction
        direction = startPos - endPos;

        //calculate direction mag, we need to convert it to 
        //absolute values, because it could be negative or positive
        dirMag = Mathf.Abs(direction.magnitude);


        // Speed is constant once past the deadzone; a displacement of 0.5 with speed 2 moves the
        // same as one of 5.
        if (dirMag > movementDeadZone)
        {
            //normalize our direction
            direction.Normalize();

            //multiply against speed, for movement speed
            direction *= speed;

            //multiple against deltatime
            direction *= Time.deltaTime;

            //finally...do our movement
            player.transform.position += direction;
        }
    }
}
