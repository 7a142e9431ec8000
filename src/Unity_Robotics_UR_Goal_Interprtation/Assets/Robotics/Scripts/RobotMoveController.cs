/*
 * Turns Quest controller input into robot commands every frame. The right thumbstick turns the
 * robot, buttons One and Two lower or raise RobotIKController's gaze offset, and a thumbstick
 * click either grabs the first object RobotViewEvent reports as visible or drops the held one.
 * Start caches sibling components, so RobotIKController must be on the same object. The else-if
 * chain handles only one input per frame, in the order written.
 */
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.Animations.Rigging;

public class RobotMoveController : MonoBehaviour
{
    private Animator robotAnimator;
    private RobotOrderListener robotOrderListener;
    private RobotIKController robotIKController;
    public RobotViewEvent robotViewEvent;

    public Transform robotRightHand;

    void Start()
    {
        robotAnimator = GetComponent<Animator>();
        robotOrderListener = this.gameObject.GetComponent<RobotOrderListener>();
        robotIKController = this.gameObject.GetComponent<RobotIKController>();

    }

    void Update()
    {
        if (OVRInput.Get(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Active))
        {
            // Turns one degree per frame around the robot's own up axis, so the turn speed depends
            // on the frame rate.
            transform.Rotate(0f, 1f, 0f, Space.Self);
        }
        else if (OVRInput.Get(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Active))
        {
            transform.Rotate(0f, -1f, 0f, Space.Self);
        }
        else if(OVRInput.GetUp(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Active) || OVRInput.GetUp(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Active))
        {
              
        }
        else if (OVRInput.Get(OVRInput.Button.Two, OVRInput.Controller.Active))
        {
            // Moves the gaze 0.01 units for each frame the button is held; for example, 60 frames
            // raise it 0.6 units.
            robotIKController.gazeOffset += Vector3.up * 0.01f;


        }
        else if (OVRInput.Get(OVRInput.Button.One, OVRInput.Controller.Active))
        {
            
            robotIKController.gazeOffset -= Vector3.up * 0.01f;
        } 
        else if (OVRInput.GetDown(OVRInput.Button.SecondaryThumbstick, OVRInput.Controller.Active))
        {
            Debug.Log("Secondary Thumbstick currently pressed");
            // Clearing both flags lets a new pick-up, including the bend animation, start from the
            // beginning.
            robotIKController.pickUpEnd = false;
            robotIKController.lowerObject = false;
            if (this.robotViewEvent.visibleObjects.Count > 0 && robotIKController.grabbingRight == false)
            {
                Debug.Log("Robot is looking at something he can grab and is not holding anything!");
                robotIKController.grabbedRightHand = this.robotViewEvent.visibleObjects[0];
                robotIKController.grabbingRight = true;
            }
            else if(robotIKController.grabbingRight == true)
            {
                Debug.Log("Robot is dropping what he is holding");
                robotIKController.grabbingRight = false;
                // Unparenting leaves the object at its current world position, and clearing
                // abeParent makes the next grab reach for the object instead of the hold point.
                robotIKController.grabbedRightHand.transform.parent = null;
                robotIKController.grabbedRightHand = null;
                robotIKController.abeParent = false;

            }
        }
    }
}
