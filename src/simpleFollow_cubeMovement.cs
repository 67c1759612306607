/*
 * Moves a Rigidbody cube from player input and switches the main camera's dg_simpleCamFollow
 * between three follow presets. Start caches the rigidbody and the follow script, then applies
 * preset 1 unless the script takes its offset from the initial position. Update sets the
 * horizontal velocity, allows a jump impulse at most once every 1.2 seconds, and handles debug
 * keys: 1 to 3 pick a preset and L toggles look-at. A main camera with dg_simpleCamFollow must
 * exist before Start runs.
 */
using UnityEngine;

public class simpleFollow_cubeMovement : MonoBehaviour
{

    Rigidbody rb;
    float lastJump;
    dg_simpleCamFollow followScript;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        followScript = Camera.main.GetComponent<dg_simpleCamFollow>();
        if (!followScript.takeOffsetFromInitialPos)
        {
            SetPreset(1);
        }
    }


    // Update is called once per frame
    void Update()
    {
        //then i slide left or right
        float horizontal = Input.GetAxis("Horizontal");
        // Axis values of 0.1 or less are ignored, and the x velocity keeps whatever physics leaves
        // it. For example, an axis value of 0.5 sets the x velocity to 3.5.
        if (Mathf.Abs(horizontal) > .1f)
        {
            rb.velocity = new Vector3(horizontal * 7f, rb.velocity.y, rb.velocity.z);
        }

        // lastJump starts at 0, so the first jump is allowed once Time.time passes 1.2.
        if (Time.time > lastJump + 1.2f)//(g) dont jump constantly, give it at least some seconds
        {
            float vForce = 8;
            // Holding the vertical axis above 0.05 also counts, so holding up jumps again every
            // 1.2 seconds.
            if (Input.GetAxis("Vertical") > .05f || Input.GetButtonDown("Jump"))
            {
                // An impulse of 8 adds 8 divided by the rigidbody's mass to the upward velocity.
                rb.AddForce(0, vForce, 0, ForceMode.Impulse);
                lastJump = Time.time;
            }
        }



        //debug//presets
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        { SetPreset(1); }
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        { SetPreset(2); }
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        { SetPreset(3); }

        if (Input.GetKeyDown(KeyCode.L))//debug  // (LOOK AT)
        {
            followScript.lookAtTarget = !followScript.lookAtTarget;
            if (!followScript.lookAtTarget)
            {
                // Without this reset the camera would keep the last angle that look-at gave it.
                Camera.main.transform.rotation = Quaternion.identity;
            }
        }
    }


    //presets
    public void SetPreset(int i)
    {
        // Preset 2 leaves the rotation alone because look-at drives it; any other number changes
        // nothing.
        switch (i)
        {
            case 1://closed
                {
                    followScript.generalOffset = new Vector3(0, 0.2f, -10);
                    followScript.lookAtTarget = false;
                    followScript.laziness = 10;
                    Camera.main.orthographic = false;
                    Camera.main.transform.rotation = Quaternion.identity;
                }
                break;
            case 2://open
                {
                    followScript.generalOffset = new Vector3(0, .8f, -6);
                    followScript.lookAtTarget = true;
                    followScript.laziness = 40;
                    Camera.main.orthographic = false;
                }
                break;
            case 3://orthograp
                {
                    followScript.generalOffset = new Vector3(0, 0, -15);
                    followScript.lookAtTarget = false;
                    followScript.laziness = 20;
                    Camera.main.orthographic = true;
                    Camera.main.transform.rotation = Quaternion.identity;
                }
                break;
            default:
                break;
        }
    }



}
