/*
 * Desktop first-person controller. Each frame it reads movement and jump input and checks for
 * ground with a 1.2-unit downward raycast. It moves the CharacterController by input times
 * moveSpeed, then applies a separate velocity with per-axis drag and gravity. Finally it turns the
 * body and camera through FP_CamControls. Awake locks and hides the cursor and records the
 * starting rotations.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public CharacterController controller;

    public Camera cam;
    public FP_CamControls camControls;
    public float moveSpeed;
    public float rotateSpeed;
    public float jumpForce;
    public Vector3 playerInput;
    public Vector3 Drag;
    public bool grounded;
    bool wantToJump;

    Vector3 velocity;

    public GameObject bow;
    // Use this for initialization
    void Awake () {
        if(controller == null)
        {
            controller = GetComponent<CharacterController>();
        }
        camControls.Create(transform, cam.transform);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update () {
        CheckInputs();

        grounded = Physics.Raycast(transform.position, Vector3.down, 1.2f);

        if(grounded && velocity.y < 0)
        {
            // Clears downward speed on landing so gravity does not keep building while grounded.
            velocity.y = 0;
        }

        if(wantToJump)
        {
            velocity.y += jumpForce;
            wantToJump = false;
        }

		// Input movement is applied directly and never stored in velocity, so it stops as soon as
		// the keys are released.
		controller.Move(playerInput * moveSpeed * Time.deltaTime);

        // Each axis is divided by 1 + drag times deltaTime. With Drag.y 2 at 60 fps, vertical
        // speed shrinks by about 3% a frame.
        velocity.x /= 1 + Drag.x * Time.deltaTime;
        velocity.y /= 1 + Drag.y * Time.deltaTime;
        velocity.z /= 1 + Drag.z * Time.deltaTime;

        velocity.y += Physics.gravity.y * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);

        camControls.RotateLook(transform, cam.transform);

    }

    void CheckInputs ()
    {
        playerInput.x = Input.GetAxis("Horizontal");
        playerInput.z = Input.GetAxis("Vertical");

        // Turns the input axes into a world direction. Normalize makes diagonal speed match
        // straight speed.
        playerInput = transform.right * playerInput.x + transform.forward * playerInput.z;
        playerInput.Normalize();
        playerInput.y = 0;

        // A jump is only latched while grounded, and Update clears it once applied.
        if(!wantToJump && grounded)
        {
            wantToJump = Input.GetButtonDown("Jump");
        }
        
    }
}
