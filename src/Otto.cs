/*
 * Moves the player one grid unit at a time, reading keyboard and gamepad input so that only one
 * axis is ever active. Update turns input into horizontalAxis and verticalAxis and feeds the
 * animators, and FixedUpdate picks a direction, asks CheckFront whether the next cell can be
 * entered and starts the Move coroutine toward endPosition. A box can be grabbed and dragged: it
 * is parented to the player and moved to a layer the raycasts skip. Every animator value is copied
 * to MirrorOtto with the Y direction negated. The player starts frozen, and UnfreezeOtto releases
 * it once the camera zoom ends, unless the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Otto : MonoBehaviour
{
    int health;

    /*Guide:
     IDLE_0,
     STEP_1,
     PRESENTATION_2,
     LOOK_3,
     DRAG_4,
     DROPPED_5
     */
    //Current = Valor que vaya a realizar
    public int status;
    /// <summary>
    /// Facing direction kept while standing still; it starts at 1, facing right.
    /// </summary>
    private float lastDirX = 1;
    Vector3 initialPosition = new Vector3(0.5f, 22.5f, -1f);

    [SerializeField, Range(0, 10)] float speed;
    [SerializeField, Range(0, 10)] float sprintSpeed;
    float verticalAxis, horizontalAxis;
    float lastDirY;

    Vector3 endPosition, lastPosition;
    string targetType;
    GameObject box;
    bool boxGrabbed;
    Vector3 directionToMove, lastDirection, driftDirection;

    public bool isGrabButtonPressed;


    //For Animations;
    Animator anim;
    /// <summary>
    /// Cleared by Move for the length of a step, which blocks new steps and the trigger box
    /// detection until the step ends.
    /// </summary>
    bool canMove;
    int stepCountToDrift;
    bool canDrift;
    int animationDir; //0 modo top down, 1 flipped view
    [SerializeField] GameObject smoke;
    float smokeTimer;

    public delegate void OttoEvent();
    /// <summary>
    /// Static, so it outlives the scene; Awake sets it to null so handlers left over from an
    /// earlier load are dropped.
    /// </summary>
    public static event OttoEvent onBoxGrabbed;

    OttoSound sound;

    private Vector3 target;
    private int layerMask;

    private RaycastHit2D hitFront, hitFrontBox;

    /// <summary>
    /// The last* values hold the rounded stick direction already accepted, so one tilt is taken
    /// once rather than re-read every frame.
    /// </summary>
    float lastXGamepad, lastYGamepad, xGamepad, yGamepad;

    [HideInInspector] public bool isOttoFreeze;

    [SerializeField] Gamepad inputSystem;

    [SerializeField] Door[] doors;

    [SerializeField] PauseGame pauseGame;


    private void Awake()
    {
        onBoxGrabbed = null;
        SettingInputSystem();
        // Stays frozen until UnfreezeOtto runs after the camera zoom event.
        isOttoFreeze = true;
    }

    // Start is called before the first frame update
    void Start()
    {

        // Bits 2 and 8 make 4 + 256 = 260, and inverting that lets raycasts hit every layer except
        // 2 (Unity's Ignore Raycast) and 8, the layer Grab gives a carried box.
        layerMask = (1 << 2) + (1 << 8);
        layerMask = ~layerMask;


        // A zero vector from CheckFront means no step, and FixedUpdate tests against it.
        target = Vector3.zero;

        //get animations
        anim = GetComponent<Animator>();
        sound = GetComponent<OttoSound>();

        //set the default end position
        endPosition = transform.position;
        // endPosition starts at the spawn point, and each accepted step adds one unit to it, so it
        // always names the cell being walked to.
        canMove = true;
        canDrift = true;
        smoke.GetComponent<SpriteRenderer>().enabled = false;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        //Get movement
        if (!isOttoFreeze)
        {
            GetInputType();
            SetGamepadAxis();
            
            // A newly pressed axis replaces the other one, so the latest key wins and movement is
            // never diagonal.
            if (Input.GetButtonDown("Horizontal"))
            {
                horizontalAxis = Input.GetAxisRaw("Horizontal");
                verticalAxis = 0;
            }
            if (Input.GetButtonDown("Vertical"))
            {
                verticalAxis = Input.GetAxisRaw("Vertical");
                horizontalAxis = 0;
            }
            // On release both raw axes are read again, so a key still held takes over again.
            if (Input.GetButtonUp("Vertical") || Input.GetButtonUp("Horizontal"))
            {

                horizontalAxis = Input.GetAxisRaw("Horizontal");
                verticalAxis = Input.GetAxisRaw("Vertical");
            }
        }

        // A gamepad direction overrides the keyboard; when both are idle and no key is held, the
        // axes drop to zero.
        if (xGamepad != 0 || yGamepad != 0)
        {
            horizontalAxis = xGamepad;
            verticalAxis = yGamepad;
        } else if(xGamepad == 0f && yGamepad == 0f && !Input.GetButton("Vertical") && !Input.GetButton("Horizontal"))
        {
            horizontalAxis = 0f;
            verticalAxis = 0f;
        }
        

        // Applied after input is read, so a frozen player never moves or turns.
        if (isOttoFreeze)
        {
            horizontalAxis = 0;
            verticalAxis = 0;
        }

        //Animations control
        if (horizontalAxis != 0 || verticalAxis != 0)
        {
            anim.SetFloat("dirX", horizontalAxis);
            MirrorOtto.animationAxis("dirX", horizontalAxis);

            anim.SetFloat("dirY", verticalAxis);
            // The mirror gets the opposite vertical direction.
            MirrorOtto.animationAxis("dirY", -verticalAxis);

            anim.speed = 1f;
            MirrorOtto.anim.speed = 1f;
        }

        if (horizontalAxis == 0 && verticalAxis == 0)
        {
            anim.SetFloat("lastDirX", lastDirX);
            MirrorOtto.animationAxis("lastDirX", lastDirX);

            anim.SetFloat("lastDirY", lastDirY);
            MirrorOtto.animationAxis("lastDirY", -lastDirY);

            if (!boxGrabbed && canMove)
            {
                status = 0;
            }
            else if (boxGrabbed && canMove)
            {
                // While holding a box and standing still, the player faces the box and the
                // animator is paused at speed 0 to hold the pose; Drop sets the speed back to 1.
                SetDirectionWhenGrabbingBox();

                anim.speed = 0;
                MirrorOtto.anim.speed = 0;
            }
        }
        else if (!boxGrabbed)
        {
            // Facing is kept only while not dragging, so a dragged box does not turn the player
            // around.
            lastDirX = horizontalAxis;
            lastDirY = verticalAxis;
        }

        if (Input.GetButtonDown("Grab"))
        {
            isGrabButtonPressed = true;
        }
        if (Input.GetButtonUp("Grab"))
        {
            isGrabButtonPressed = false;
        }


    }

    private void FixedUpdate()
    {

        //Movement
        if (canMove)
        {
            if (horizontalAxis != 0 || verticalAxis != 0)
            {

                // Later checks override earlier ones, so vertical wins: horizontal -1 with
                // vertical 1 gives Vector3.up.
                if (horizontalAxis < 0)
                {
                    directionToMove = Vector3.left;
                }

                if (horizontalAxis > 0)
                {
                    directionToMove = Vector3.right;

                }

                if (verticalAxis > 0)
                {
                    directionToMove = Vector3.up;
                }

                if (verticalAxis < 0)
                {
                    directionToMove = Vector3.down;
                }

                target = CheckFront();
                if (target != Vector3.zero)
                    StartCoroutine("Move", target);
            }
        }

        //Movement

        //Grab box
        if (isGrabButtonPressed && box && (transform.position == endPosition) && !boxGrabbed)
        {
            Grab();
        }

        //Drop box
        if (!isGrabButtonPressed && boxGrabbed && (transform.position == endPosition))
        {
            Drop();
        }

        Animate();

    }

    private Vector3 CheckFront()
    {
        // The ray starts 0.7 units ahead and is 0.3 long, so it probes only the next cell:
        // standing at (3,5) and facing right it covers x 3.7 to 4.0.
        hitFront = Physics2D.Raycast(transform.position + (directionToMove * 0.7f), directionToMove, 0.3f, layerMask);


        //Detección de caja
        if (!boxGrabbed)
        {
            // Without a box in hand, the old target's outline is removed and the target is found
            // again below.
            if (box != null)
            {
                box.GetComponent<Box>().TurnOnOffOutline(false);
            }
            box = null;
        }
        else
        {
            // While dragging, a second ray checks the cell ahead of the box.
            hitFrontBox = Physics2D.Raycast(box.transform.position + (directionToMove * 0.7f), directionToMove, 0.3f, layerMask);
        }

        if (hitFront.collider != null)
        {
            if (!boxGrabbed)
            {
                targetType = hitFront.transform.tag;
                if (hitFront.transform.tag == "Ground")
                {
                    
                    // Ground ahead means the cell is free: endPosition moves one unit and is
                    // returned as the new target.
                    return endPosition = endPosition + directionToMove;
                    
                }
                else
                {
                    // Anything other than Ground blocks the step; the player turns toward it and,
                    // if it is a Box, outlines it as the grab target.
                    status = 0;
                    if (horizontalAxis != 0 || verticalAxis != 0)
                    {
                        lastDirX = horizontalAxis;
                        lastDirY = verticalAxis;

                        anim.SetFloat("lastDirX", lastDirX);
                        MirrorOtto.animationAxis("lastDirX", lastDirX);

                        anim.SetFloat("lastDirY", lastDirY);
                        MirrorOtto.animationAxis("lastDirY", -lastDirY);
                    }
                    if (hitFront.transform.tag == "Box")
                    {
                        box = hitFront.collider.gameObject;
                        box.GetComponent<Box>().TurnOnOffOutline(true);
                    }
                }
            }
            else
            {
                // A dragged box moves only when the cells ahead of both the box and the player are
                // Ground; the carried box is on layer 8, so the player's own ray passes through
                // it.
                if (hitFrontBox.collider != null && hitFrontBox.transform.tag == "Ground")
                {
                    if (hitFront.transform.tag == "Ground")
                    {
                        return endPosition = endPosition + directionToMove;
                    }
                }
            }
        }
        else
        {
            // No collider ahead, for example past an edge, also blocks the step.
            if (!boxGrabbed)
            {
                status = 0;
                if (horizontalAxis != 0 || verticalAxis != 0)
                {
                    lastDirX = horizontalAxis;
                    lastDirY = verticalAxis;

                    anim.SetFloat("lastDirX", lastDirX);
                    MirrorOtto.animationAxis("lastDirX", lastDirX);

                    anim.SetFloat("lastDirY", lastDirY);
                    MirrorOtto.animationAxis("lastDirY", -lastDirY);
                }
            }

        }
        return Vector3.zero;
    }


    IEnumerator Move(Vector3 target)
    {
        canMove = false;
        sound.canStepSound = true;


        if (!boxGrabbed)
        {
            status = 1;
        }
        else
        {
            // Dragging sets the box's status to 3 and plays its sound at the start of each step.
            status = 4;
            box.GetComponent<Box>().status = 3;
            box.GetComponent<Box>().PlaySound();
        }


        // MoveTowards lands exactly on endPosition, so the loop ends; at speed 4 one unit takes
        // about 0.25 seconds, and a carried box moves with it as a child.
        while (transform.position != endPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPosition, speed * Time.deltaTime);
            yield return null;
        }

        canMove = true;
    }

    void MakeSmoke()
    {
    }

    void Grab()
    {
        // Parenting makes the box follow the player's moves, and layer 8 keeps it out of the
        // raycasts.
        box.transform.parent = transform;
        box.layer = 8;
        box.GetComponent<Box>().TurnOnOffOutline(false);
        SetDirectionWhenGrabbingBox();
        boxGrabbed = true;

        status = 4;
        box.GetComponent<Box>().status = 2;
        box.GetComponent<Box>().PlaySound();
        // Only runs when a listener is attached.
        if (onBoxGrabbed != null)
        {
            onBoxGrabbed();
        }
    }

    public void Drop()
    {

        // Drop is public and may run with no box, so the null check makes it do nothing then.
        if (box != null)
        {
            anim.speed = 1;
            MirrorOtto.anim.speed = 1;
            box.GetComponent<Box>().status = 4;
            box.GetComponent<Box>().PlaySound();
            box.transform.parent = null;
            // Back to layer 9 and unparented, the box is once more an obstacle the raycasts can
            // hit.
            box.layer = 9;
            boxGrabbed = false;
            status = 5;
        }

    }


    void Animate()
    {
        // Sent every physics step, so both animators always show the current status.
        anim.SetInteger("status", status);
        MirrorOtto.animarInteger(status);
    }

    //Métodos usados solo durante desarollo
    //Cambiar velocidad con teclas V o B
    public void Velocity()
    {
        //Bajar velocidad con V
        if (Input.GetKeyDown(KeyCode.V) && speed > 0)
        {
            // Lowering is allowed only while speed is above zero; each press changes it by 0.5.
            speed = speed - 0.5f;
        }

        //Aumentar velocidad con B
        if (Input.GetKeyDown(KeyCode.B))
        {
            speed = speed + 0.5f;
        }
    }

    void SetGamepadAxis()
    {
        float xInput = Input.GetAxis("Horizontal_mov"), yInput = Input.GetAxis("Vertical_mov");
        
        // Inside the 0.1 dead zone the axis and its latch are cleared; clearing the other axis's
        // latch lets that axis be accepted again below in the same call.
        if (Mathf.Abs(xInput) < 0.1f)
        {
            xGamepad = lastXGamepad = 0;

            if(yInput != 0)
            {
                lastYGamepad = 0;
            }
        } 
        
        if (Mathf.Abs(yInput) < 0.1f)
        {
            yGamepad = lastYGamepad = 0;
            if (xInput != 0)
            {
                lastXGamepad = 0;
            }
        }

        
        // Accepted only when the rounded value differs from the latch and the stick is past 0.62:
        // at x = 0.7, RoundToInt gives 1, the latch becomes 1 and y is cleared; later readings
        // that still round to 1 leave xGamepad unchanged.
        if (Mathf.RoundToInt(xInput) != lastXGamepad)
        {
            if (Mathf.Abs(xInput) >= 0.62f)
            {
                xGamepad = xInput;
                lastXGamepad = Mathf.RoundToInt(xInput);
                yGamepad = 0;
            }
            
        }
        if (Mathf.RoundToInt(yInput) != lastYGamepad)
        {
            if (Mathf.Abs(yInput) >= 0.62f)
            {
                yGamepad = yInput;
                lastYGamepad = Mathf.RoundToInt(yInput);
                xGamepad = 0;
            }

            
        }
    }
    
    public void GetInputType()
    {
        // Any stick movement or joystick button 0 to 9 marks gamepad use; otherwise any key press
        // marks keyboard use, so the flag tracks the last kind of input.
        if(Input.GetAxis("Horizontal_mov") != 0 || Input.GetAxis("Vertical_mov") != 0 ||
            Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1) ||
            Input.GetKey(KeyCode.JoystickButton2) || Input.GetKey(KeyCode.JoystickButton3) ||
            Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton5) ||
            Input.GetKey(KeyCode.JoystickButton6) || Input.GetKey(KeyCode.JoystickButton7) ||
            Input.GetKey(KeyCode.JoystickButton8) || Input.GetKey(KeyCode.JoystickButton9))
        {
            MenuController.buttonPressed = true;
        }
        else
        {
            if (Input.anyKeyDown)
            {
                MenuController.buttonPressed = false;
            }
        }

    }
    public void UnfreezeOtto()
    {
        // Unsubscribes first, so only the first zoom end can unfreeze the player.
        ZoomAndMoveCamera.onZoomEnded -= UnfreezeOtto;
        // If the game is paused when the zoom ends, the player stays frozen.
        if (!pauseGame.gamePaused)
        {
            isOttoFreeze = false; 
        }
    }


    //Input System
    void GrabWithInputSystem()
    {
        isGrabButtonPressed = true;
    }

    void DropWithInputSystem()
    {
        isGrabButtonPressed = false;
    }

    void OnEnable()
    {
        // OnDisable undoes these three steps, so the action maps and the zoom subscription are
        // only active while enabled.
        inputSystem.GamepadActionMaps.Enable();
        inputSystem.KeyboardActionMaps.Enable();
        ZoomAndMoveCamera.onZoomEnded += UnfreezeOtto;
    }

    void OnDisable()
    {
        inputSystem.GamepadActionMaps.Disable();
        inputSystem.KeyboardActionMaps.Disable();
        ZoomAndMoveCamera.onZoomEnded -= UnfreezeOtto;
    }

    void GamePadButtonPressed()
    {
        Debug.Log("GBP");
        MenuController.buttonPressed = true;
    }
    
    void KeyboardKeyPressed()
    {
        MenuController.buttonPressed = false;
    }
    
    public void SettingInputSystem()
    {

    }


    public void OnTriggerStay2D(Collider2D collision)
    {

        if (canMove)
        {
            //Detección de caja         
            if (collision.tag == "Box" && !box)
            {

                // Only a box in the same row or column (x or y exactly equal) is taken as a
                // target, so diagonal neighbours are ignored.
                if (collision.transform.position.x == transform.position.x || collision.transform.position.y == transform.position.y)
                {
                    box = collision.gameObject;
                    box.GetComponent<Box>().TurnOnOffOutline(true);
                }
            }
            else if(collision.gameObject == box) 
            {
                // The current target keeps its outline only while the box status is 0; any other
                // status drops it as a target.
                if (box.GetComponent<Box>().status == 0)
                {
                    box.GetComponent<Box>().TurnOnOffOutline(true);

                } else
                {
                    box = null;
                }
            }
        }

    }


    void SetDirectionWhenGrabbingBox()
    {
        // Horizontal offset is checked first; if x is equal, a box below faces down and anything
        // else faces up.
        if (box.transform.position.x < transform.position.x)
        {
            lastDirX = -1;
            lastDirY = 0;

        }
        else if (box.transform.position.x > transform.position.x)
        {
            lastDirX = 1;
            lastDirY = 0;
        }
        else if (box.transform.position.y < transform.position.y)
        {
            lastDirX = 0;
            lastDirY = -1;
        }
        else
        {
            lastDirX = 0;
            lastDirY = 1;
        }
        anim.SetFloat("lastDirX", lastDirX);
        MirrorOtto.animationAxis("lastDirX", lastDirX);

        anim.SetFloat("lastDirY", lastDirY);
        MirrorOtto.animationAxis("lastDirY", -lastDirY);
    }

    public void SetCheckpoint(int checkpoint)
    {
        Debug.Log("Checkpoint is " + checkpoint + ", but I don't fucking mind anymore.");
    }
}
