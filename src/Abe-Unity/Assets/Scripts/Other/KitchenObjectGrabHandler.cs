/*
 * Lets a user grab an object by parenting it to the PlayerController rig; while held, the object's
 * pose is sent to a local simulation endpoint every frame. Start must run first, since it finds
 * the abe and PlayerController objects and the RobotIKController that the grab logic reads. Poses
 * are converted to another axis convention, written into a hand-built JSON body and POSTed, and a
 * coroutine per request waits for completion, logs connection errors and disposes the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class KitchenObjectGrabHandler : MonoBehaviour
{
    [SerializeField]
    bool currentlyGrabbed;

    GameObject abe;
    RobotIKController robotIKController;

    GameObject rig;

    void Start() {
      abe = GameObject.Find("abe");
      rig = GameObject.Find("PlayerController");

      robotIKController = abe.GetComponent<RobotIKController>();
    }

    public void toggleGrabbed() {

      this.currentlyGrabbed = !this.currentlyGrabbed;
      Debug.Log("CurrentlyGrabbed:"+this.currentlyGrabbed);

      if (this.currentlyGrabbed) {
        this.gameObject.transform.parent = this.rig.transform;

        // Grabbing an object the robot's right hand holds also clears that hand's grab state, so
        // the two do not both claim it.
        if (robotIKController.grabbingRight && this.gameObject == robotIKController.grabbedRightHand) {
             robotIKController.grabbingRight = false;
             robotIKController.grabbedRightHand = null;
             return;
        }
        return;
      }

      // Releasing detaches the object to the scene root, keeping its world pose.
      this.gameObject.transform.parent = null;

    }

    //need this public method so we can call it from the UI element
    public void grabSelected(){
        if (!this.currentlyGrabbed) {
          this.toggleGrabbed();
        }
    }


    void Update() {
        if (this.currentlyGrabbed) {
          this.updatePositionInSim();
        }
        var lvel = OVRInput.GetLocalControllerVelocity(OVRInput.Controller.RTouch).magnitude;
    }

    /// <summary>
    /// Example: Unity (1, 2, 3) becomes (-3, 1, 2).
    /// </summary>
    public Vector3 unityToPybulletPosition(Vector3 unityPosition) {
        return new Vector3(
            -unityPosition[2],
            unityPosition[0],
            unityPosition[1]
        );
    }

    public Quaternion unityToPybulletRotation(Quaternion unityRotation) {

        // Components are (x, y, z, w), so (x, y, z, w) becomes (z, -x, -y, w), with w kept
        // unchanged.
        return new Quaternion(
            unityRotation[2],
            -unityRotation[0],
            -unityRotation[1],
            unityRotation[3]
        );
    }


    //if grabbed, the object should update its position in the
    //sim
    public void updatePositionInSim() {



      Debug.Log("THIS OBJECT IS CURRENTLY GRABBED!");

      var pos = this.unityToPybulletPosition(this.transform.position);
      var quat = this.unityToPybulletRotation(this.transform.rotation);

      // ToString follows the current culture, so replacing commas gives decimal points where the
      // locale would write 1,5.
      var x = pos[0].ToString().Replace(",", ".");
      var y = pos[1].ToString().Replace(",", ".");
      var z = pos[2].ToString().Replace(",", ".");

      var a = quat[0].ToString().Replace(",", ".");
      var b = quat[1].ToString().Replace(",", ".");
      var c = quat[2].ToString().Replace(",", ".");
      var d = quat[3].ToString().Replace(",", ".");

      UnityWebRequest req = UnityWebRequest.Put(
        "http://localhost:54321/abe-sim-command/to-set-object-pose",
        "{\"object\" : \"" + this.gameObject.name + "\", \"position\": [" + x + "," + y + "," + z + "], \"orientation\": [" + a + "," + b + "," + c + "," + d + "]}"
      );

      // Put is used to attach the string body; the method is then switched to POST.
      req.method = "POST";

      req.SetRequestHeader("Content-Type", "application/json");

      StartCoroutine(onResponse(req));
    }

    IEnumerator onResponse(UnityWebRequest req)
    {

        yield return req.SendWebRequest();

        // Check for errors:

        if (req.result == UnityWebRequest.Result.ConnectionError) {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        }

        req.Dispose();
    }
}
