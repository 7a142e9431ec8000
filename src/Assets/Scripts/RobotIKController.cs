/*
 * Drives the robot's head and right arm through Animator inverse kinematics so that it looks at a
 * target and reaches for, picks up and carries an object. Start caches the Animator and finds the
 * user's eye anchor by path. RobotMoveController sets grabbingRight, grabbedRightHand and
 * gazeOffset and resets pickUpEnd and lowerObject; NearestObejct can instead pick the closest
 * graspable "simObject" as grabbedRightHand. Each IK pass in OnAnimatorIK aims the gaze and moves
 * the right hand to the object's grab point, or to a hold point on the body once abeParent is set.
 * It then either snaps a nearby object into the hand or plays a bend animation for an object below
 * the hand.
 */
using Oculus.Interaction;
using System;
using UnityEngine;

public class RobotIKController : MonoBehaviour
{
    protected Animator animator;

    public bool grabbingRight = false;

    public bool lookAtUser = false;
    public GameObject cone;

    public Vector3 gazeOffset;

    public GameObject grabbedRightHand;
    public GameObject grabbedLeftHand;

    public GameObject simRightHand;
    public GameObject simLeftHand;

    public GameObject actualHandPosition;

    public bool pickUpEnd = false;

    public Transform targetObject;


    private RobotOrderListener robotOrderListener;

    public bool abeParent = false;

    public GameObject positionSeeker;

    public bool lowerObject = false;

    public TagProvider tagProvider;
    /// <summary>
    /// Acts as the search ceiling, so objects 1000 units or more away are never chosen.
    /// </summary>
    private float distance = 1000f; 

    public GameObject userHead;

    void Start()
    {
        animator = GetComponent<Animator>();
        gazeOffset = new Vector3(0, 0, 0);

        robotOrderListener = this.gameObject.GetComponent<RobotOrderListener>();

        userHead = GameObject.Find("PlayerController").transform.Find("OVRCameraRig").transform.Find("TrackingSpace").transform.Find("CenterEyeAnchor").gameObject;
    }

    public void NearestObejct()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("simObject");
        // Reset so each search starts fresh; if no graspable object is closer, grabbedRightHand
        // keeps its earlier value.
        distance = 1000f;
        foreach(GameObject go in gos)
        {
            // Every tagged object is read for its TagProvider, and the last one checked is left in
            // the public field.
            tagProvider = go.GetComponent<TagProvider>();
           
            Debug.Log("CurretObject: "+ go.name);
            if (tagProvider.graspable)
            {
                if(distance > Vector3.Distance(go.transform.position, this.gameObject.transform.position))
                {
                    this.grabbedRightHand = go;
                    distance =Vector3.Distance(this.grabbedRightHand.transform.position, this.gameObject.transform.position);
                }


            }


            
        }

    }

    void OnAnimatorIK()
    {


        if (animator)
        {
            // The gaze goes to the cone plus the vertical offset set from the controller buttons;
            // lookAtUser overrides it in the same pass.
            animator.SetLookAtWeight(1);
           
            animator.SetLookAtPosition(cone.transform.position + gazeOffset);
            

            if (lookAtUser)                                                                                 
            {
                animator.SetLookAtPosition(userHead.transform.position + gazeOffset);  // look at user's head
            }
            if (grabbingRight)
            {
                // Both lookups walk the right-arm bones by exact name. The hand marker is a child
                // named after the grabbed object plus "Position", so each graspable object needs
                // its own marker under PositionSeeker.
                this.actualHandPosition = this.gameObject.transform.Find("Root").Find("Ribs").Find("Right_Shoulder_Joint_01").Find("Right_Upper_Arm_Joint_01").Find("Right_Forearm_Joint_01").Find("Right_Wrist_Joint_01").Find("PositionSeeker").Find(this.grabbedRightHand.name+"Position").gameObject;
                this.positionSeeker = this.gameObject.transform.Find("Root").Find("Ribs").Find("Right_Shoulder_Joint_01").Find("Right_Upper_Arm_Joint_01").Find("Right_Forearm_Joint_01").Find("Right_Wrist_Joint_01").Find("PositionSeeker").gameObject;
                // abeParent means the object is already attached, so the hand goes to the
                // HoldPoint on the ribs instead of the object's "robotGrabPoint" child.
                if (this.abeParent)
                {
                    targetObject = this.gameObject.transform.Find("Root").Find("Ribs").Find("HoldPoint");

                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, targetObject.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, targetObject.rotation);
                }
                if (!this.abeParent)
                {
                    targetObject = this.grabbedRightHand.transform.Find("robotGrabPoint");

                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, targetObject.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, targetObject.rotation);
                }
                
                if(Vector3.Distance(this.actualHandPosition.transform.position, targetObject.position)>= 0.9)
                {
                    Debug.Log("moving to object");
                }

                // An object more than 0.1 units below the hand starts the pickUp animation instead
                // of a direct reach, for example hand at y 1.0 and object at y 0.85. pickUpEnd
                // keeps it from starting again after the bend has finished.
                if(this.grabbedRightHand.transform.position.y < this.actualHandPosition.transform.position.y - 0.1 && pickUpEnd == false)
                {
                    Debug.Log("Grabbing Lower Object");
                    animator.SetBool("pickUp", true);
                    this.lowerObject = true;
                }

                // Within 0.9 units, and only when the object is not marked lower, the object is
                // snapped to the hand marker and parented under PositionSeeker so that it follows
                // the arm.
                if(Vector3.Distance(this.actualHandPosition.transform.position, targetObject.position) <= 0.9 && !lowerObject)
                {
                    Debug.Log("object is colse enough");
                    this.grabbedRightHand.transform.position = this.actualHandPosition.transform.position;
                    this.grabbedRightHand.transform.rotation = this.actualHandPosition.transform.rotation;
                    this.grabbedRightHand.transform.parent = this.positionSeeker.transform;
                    this.abeParent = true;
                }

                // In the bend state, a normalizedTime of 0.5 is halfway through the clip, where
                // the object is attached. Above 1.0 the clip has played once, so pickUp is cleared
                // and pickUpEnd is set.
                if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Bend_Experiment"))
                {
                    Debug.Log("pickUp is running");
                    if(this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5)
                    {
                        Debug.Log("pickUp is at the half");
                        this.grabbedRightHand.transform.position = this.actualHandPosition.transform.position;
                        this.grabbedRightHand.transform.rotation = this.actualHandPosition.transform.rotation;
                        this.grabbedRightHand.transform.parent = this.positionSeeker.transform;
                        this.abeParent = true;
                    }
                    if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
                    {
                        Debug.Log("pickUp is finished");
                        animator.SetBool("pickUp", false);
                        this.pickUpEnd = true;
                    }
                }

            }
            

        }
    }

}
