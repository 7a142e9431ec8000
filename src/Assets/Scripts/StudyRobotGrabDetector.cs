/*
 * Lets a tracked hand pick up this robot. Trigger enter and exit with colliders tagged RightHand
 * or LeftHand set the range flags, and each frame Update reads the Oculus hand triggers; when a
 * pressed hand is in range, it snaps the robot to that hand, parents it there and shrinks it. The
 * right hand is checked first, so it wins when both qualify.
 */
using UnityEngine;

public class StudyRobotGrabDetector : MonoBehaviour
{
    public GameObject rightHand;
    public GameObject leftHand;
    public bool robotInRangeOfRightHand;
    public bool robotInRangeOfLeftHand;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (OVRInput.Get(OVRInput.Axis1D.SecondaryHandTrigger) > 0 && robotInRangeOfRightHand)
        {
            // Reparenting is skipped once the robot hangs under a hand, so holding the trigger
            // keeps it attached without resetting its position each frame.
            if ((transform.parent == null || gameObject.transform.parent.gameObject.name == "Static Robots") && robotInRangeOfRightHand)
            {
                this.gameObject.transform.position = rightHand.transform.position;
                this.gameObject.transform.parent = rightHand.transform;
                this.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            }
        }
        else if (OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger) > 0 && robotInRangeOfLeftHand)
        {
            if ((transform.parent == null || gameObject.transform.parent.gameObject.name == "Static Robots") && robotInRangeOfLeftHand)
            {
                this.gameObject.transform.position = leftHand.transform.position;
                this.gameObject.transform.parent = leftHand.transform;
                this.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            }
        }
        else
        {
            // Runs whenever no trigger is pressed by an in-range hand, including frames with no
            // grab at all, so a robot that starts under Static Robots is moved to the scene root
            // at full scale.
            this.gameObject.transform.parent = null;
            this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    /// <summary>
    /// Flags are set here and cleared in OnTriggerExit; both can be true when the two hands overlap
    /// the trigger at once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "RightHand")
        {
            robotInRangeOfRightHand = true;
        }
        if (other.gameObject.tag == "LeftHand")
        {
            robotInRangeOfLeftHand = true;
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "RightHand")
        {
            robotInRangeOfRightHand = false;
        }
        if (other.gameObject.tag == "LeftHand")
        {
            robotInRangeOfLeftHand = false;
        }
    }
}
