/*
 * Drives a VR player rig that persists across scenes, from SteamVR input. Each Update, unless
 * paused, it turns the rig with snap or smooth rotation from one stick. When movement is allowed
 * it also walks the rig along the view direction or keeps the teleport object active. Other code
 * switches locomotion modes, pauses and places the menu, and toggles physics through the
 * Rigidbody. It can also move the rig to a transform, release held items and swap the UI laser
 * object.
 */
using UnityEngine;
using Valve.VR;

/// <summary>
/// The integer values matter, because SettingsManager casts option indices directly to these enums.
/// </summary>
public enum RotationType { Smooth, Snap }
public enum MovementType { Artificial, Teleport }

public class VR_Player : MonoBehaviour
{
    public static VR_Player instance;

    public MovementType movementType;
    public RotationType rotationType;
    /// <summary>
    /// Set after a snap turn and cleared once the stick returns inside the deadzone.
    /// </summary>
    private bool justRotated;
    private Quaternion endRot;

    public Camera viewCam;//VR camera

    [Header("Steam VR Bindings")]
    public SteamVR_Input_Sources walkSource;//controller holding trigger
    public SteamVR_Input_Sources rotateSource;//controller holding trigger
    public SteamVR_Action_Vector2 walkAction;//action
    public SteamVR_Action_Vector2 rotateAction;//action

    public GameObject teleportObject;
    
    [Header("Pause Menu")]
    public GameObject menuUI;
    private bool paused;

    public bool Paused => paused;

    private SphereCollider playerCollider;

    public GameObject UIKitPrefabs;

    //Movement Variables
    private Vector2 walkInput = Vector2.zero;
    [Header("Walk Variables")]
    public float moveSpeed = 2.5f;//speed object moves around
    public float moveDeadzone = 0.15f;//deadzone for trigger

    //Rotation variables
    [Header("Rotation Values")]
    public float rotationAmount = 15f;//how much to rotate by
    public float rotateDeadzone = 0.15f;//deadzone
    public float rotationSpeed = 2.5f;

    public bool canMove;

    public Valve.VR.InteractionSystem.Player steamVRPlayer;

    private Camera helperCam;

    void Awake()
    {
        // The first VR_Player to wake keeps the static reference. Later ones destroy their own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        playerCollider = gameObject.AddComponent<SphereCollider>();
        // Raising the center by the radius puts the sphere's bottom at the rig origin. With the
        // default radius of 0.5, the center sits at y = 0.5.
        playerCollider.center = new Vector3(0, playerCollider.radius, 0);

        if(movementType == MovementType.Teleport && teleportObject)
        {
            teleportObject.SetActive(true);
        }
    }

    void Update()
    {
        // Pausing blocks both rotation and movement, while canMove gates only movement.
        if (!paused)
        {
            CheckForRotation();
            if (canMove)
            {
                CheckForMovement();
            }
        }
    }


    void CheckForRotation()
    {
        switch (rotationType)
        {
            case RotationType.Snap:
                if (!justRotated)
                {
                    int rotDirection = 0;
                    // With deadzone 0.15, x = -0.4 turns by -rotationAmount and x = 0.1 does
                    // nothing.
                    float xVal = rotateAction.GetAxis(rotateSource).x;
                    if (xVal < -rotateDeadzone)
                    {
                        rotDirection = -1;
                    }
                    else if (xVal > rotateDeadzone)
                    {
                        rotDirection = 1;
                    }
                    if (rotDirection != 0)
                    {
                        // The cast truncates the amount, so a rotationAmount of 15.7 turns 15
                        // degrees.
                        Rotate(rotDirection, (int)rotationAmount);
                        justRotated = true;
                    }
                }
                else
                {
                    // After a snap the stick must return inside the deadzone before another snap is
                    // allowed.
                    if (Mathf.Abs(rotateAction.GetAxis(rotateSource).x) <= rotateDeadzone)
                    {
                        justRotated = false;
                    }
                }
                break;
            case RotationType.Smooth:
                float xInput = rotateAction.GetAxis(rotateSource).x;
                if(Mathf.Abs(xInput) > rotateDeadzone)
                {
                    // The turn is xInput * rotationSpeed degrees per frame, with no time scaling.
                    // Full deflection at 2.5 gives 2.5 degrees each frame.
                    Rotate(1, xInput * rotationSpeed);
                }
                break;
            default:
                break;
        }
    }

    void Rotate(int direction, float rotAngle)
    {
        // Adds the yaw to the current euler angles, keeping the existing pitch and roll.
        endRot = this.transform.rotation;
        endRot.eulerAngles += new Vector3(0, direction * rotAngle, 0);
        this.transform.rotation = endRot;
    }



    void CheckForMovement()
    {
        switch (movementType)
        {
            case MovementType.Artificial:
                walkInput.Set(walkAction.GetAxis(walkSource).x, walkAction.GetAxis(walkSource).y);
                if (walkInput.magnitude > moveDeadzone)
                {
                    // Rescales magnitude to start from zero at the deadzone edge. With deadzone
                    // 0.15, a magnitude of 0.575 becomes (0.575 - 0.15) / 0.85 = 0.5, and 1 stays
                    // 1.
                    walkInput = walkInput.normalized * ((walkInput.magnitude-moveDeadzone)/(1-moveDeadzone));
                    Move();
                }
                break;
            case MovementType.Teleport:
                if (teleportObject && !teleportObject.activeSelf)
                {
                    // Teleport mode re-enables the teleport object each frame if anything turned
                    // it off.
                    teleportObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    void Move()
    {
        Vector3 moveDirection;
        // The view's forward is flattened and renormalized, so looking up or down keeps full speed.
        Vector3 forward = viewCam.transform.forward;
        forward.y = 0;
        forward.Normalize();
        // Backward input moves at half weight and sideways at quarter weight. Input (0, -1) gives
        // 0.5 backward and (1, 0) gives 0.25 sideways.
        if(walkInput.y < 0)
        {
            moveDirection = forward * walkInput.y * 0.5f + viewCam.transform.right * walkInput.x * 0.25f;
        }
        else
        {
            moveDirection = forward * walkInput.y + viewCam.transform.right * walkInput.x * 0.25f;
        }
        
        // The right vector can tilt when the head rolls, so zeroing y keeps the motion horizontal.
        moveDirection.y = 0;

        // At full forward input and moveSpeed 2.5, the rig covers 2.5 units per second.
        transform.position += moveDirection * moveSpeed * Time.deltaTime;

        // Clears the input so a stale value is never reused.
        walkInput = Vector2.zero;
    }

    public void PauseUnPause()
    {
        // Pausing is ignored while the scene named "Logo" is current.
        if(GameSettings.instance.CurrentScene == "Logo")
        {
            return;
        }

        paused = !paused;

        // Unpausing also turns UIKitPrefabs off, even if SetUIInteractions had turned it on.
        UIKitPrefabs.SetActive(paused);

        menuUI.SetActive(paused);

        if (paused)
        {
            //Move the pause UI in front of player
            Vector3 newPos = transform.position + transform.forward * 3;
            newPos.y = transform.position.y + 2;
            menuUI.transform.position = newPos;
            // LookAt aims the menu's forward axis at the camera, and the 180 degree yaw then
            // points it away. That leaves a world-space canvas facing the viewer.
            menuUI.transform.LookAt(viewCam.transform);
            menuUI.transform.Rotate(0, 180, 0);
        }
    }



    /// <summary>
    /// Switching to Artificial hides the teleport object immediately. In Teleport mode
    /// CheckForMovement keeps it active only while canMove is true.
    /// </summary>
    public void SetMovement(MovementType newType)
    {
        switch (newType)
        {
            case MovementType.Artificial:
                if(teleportObject)
                {
                    teleportObject.SetActive(false);
                }
                break;
            case MovementType.Teleport:
                if(teleportObject)
                {
                    teleportObject.SetActive(true);
                }
                break;
            default:
                break;
        }

        movementType = newType;
    }


    public void SetRotation(RotationType newType)
    {
        rotationType = newType;
    }


    public void AllowMovement()
    {
        canMove = true;
        // Physics drives the rig only while movement is allowed. Otherwise the Rigidbody is
        // kinematic.
        GetComponent<Rigidbody>().isKinematic = false;
    }

    public void DisableMovement()
    {
        canMove = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void SetUIInteractions(bool val)
    {
        UIKitPrefabs.SetActive(val);
    }

    public void SetTransform(Transform newTransform)
    {
        transform.position = newTransform.position;
        transform.rotation = newTransform.rotation;
    }

    public void RemoveItemsFromHands()
    {
        for (int i = 0; i < steamVRPlayer.hands.Length; i++)
        {
            // Releases whatever each SteamVR hand is holding.
            if(steamVRPlayer.hands[i].currentAttachedObject != null)
            {
                steamVRPlayer.hands[i].DetachObject(steamVRPlayer.hands[i].currentAttachedObject);
            }
        }

    }


    public void SetUICamera(Camera cam)
    {
        // Stored only so other code can fetch it through GetUICamera.
        helperCam = cam;
    }

    public Camera GetUICamera()
    {
        return helperCam;
    }

    public void SetUILaser(GameObject newLaser)
    {
        if(UIKitPrefabs)
        {
            // The previous laser object is destroyed before the reference is replaced.
            Destroy(UIKitPrefabs);
        }

        UIKitPrefabs = newLaser;
    }

}
