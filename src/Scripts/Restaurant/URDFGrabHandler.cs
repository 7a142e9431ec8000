/*
 * Lets the player carry an object and mirrors its pose into the simulation. toggleGrab reparents
 * the object under PlayerController, and if the robot's right hand holds this same object it
 * clears that hold. While grabbed, each Update converts the world position and rotation to the
 * other axis layout, POSTs them as JSON and logs the object name through ParserLogger. Start looks
 * up objects named "abe", "PlayerController" and "ParserLogger", so all three must exist before
 * any grab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class URDFGrabHandler : MonoBehaviour
{
    private bool currentlyGrabbed = false; // Whether the object is currently grabbed
    private GameObject abe; // The abe GameObject
    private RobotIKController robotIKController; // The RobotIKController component
    private GameObject rig; //The Rig GameObject
    private ParserLogger logger;

    private void Start()
    {
        abe = GameObject.Find("abe");
        rig = GameObject.Find("PlayerController");
        robotIKController = abe.GetComponent<RobotIKController>();
        logger = GameObject.Find("ParserLogger").GetComponent<ParserLogger>();
    }

    // Toggle grab state
    public void toggleGrab(bool toggle)
    {
        currentlyGrabbed = toggle;
        Debug.Log("toggleGrab");
        if (currentlyGrabbed)
        {
            // Making the rig the parent makes the object follow the player's movement from here
            // on.
            gameObject.transform.parent = rig.transform;
            // Clearing the robot's right-hand hold means the robot stops owning an object the
            // player has taken.
            if (robotIKController.grabbingRight && (gameObject == robotIKController.grabbedRightHand))
            {
                robotIKController.grabbingRight = false;
                robotIKController.grabbedRightHand = null;
            }
            

        }
        else
        {
            // On release the object goes to the scene root, not back to whatever parent it had
            // before.
            gameObject.transform.parent = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (currentlyGrabbed)
        {
            updatePositionInSim();
            logger.logEvent(gameObject.name);
        }
    }

    // Convert Unity coordinates to PyBullet coordinates
    public Vector3 unityToPybulletPosition(Vector3 unityPosition)
    {
        // Axes are reordered as (z, -x, y); for example, Unity (1, 2, 3) becomes (3, -1, 2).
        return new Vector3(unityPosition[2], -unityPosition[0], (unityPosition[1]));
    }

    // Convert Unity rotation to PyBullet rotation
    public Quaternion unityToPybulletRotation(Quaternion unityRotation)
    {
        // Components (x, y, z, w) become (-z, x, -y, w); the scalar part w is kept unchanged.
        return new Quaternion(-unityRotation[2], unityRotation[0], -unityRotation[1], unityRotation[3]);
    }

    // Update the position of the object in the simulation
    public void updatePositionInSim()
    {
        Debug.Log("THIS OBJECT IS CURRENTLY GRABBED!");
        Vector3 unityPosition = transform.position;
        Vector3 pybulletPosition = unityToPybulletPosition(unityPosition);

        // Swapping commas for dots keeps each number valid JSON under decimal-comma cultures.
        var xpos = pybulletPosition[0].ToString().Replace(",", ".");
        var ypos = pybulletPosition[1].ToString().Replace(",", ".");
        var zpos = pybulletPosition[2].ToString().Replace(",", ".");

        Quaternion unityRotation = transform.rotation;
        Quaternion pybulletRotation = unityToPybulletRotation(unityRotation);

        var xquat = pybulletRotation[0].ToString().Replace(",", ".");
        var yquat = pybulletRotation[1].ToString().Replace(",", ".");
        var zquat = pybulletRotation[2].ToString().Replace(",", ".");
        var wquat = pybulletRotation[3].ToString().Replace(",", ".");

        // The body has the form {"object" : name, "position": [x,y,z], "orientation": [x,y,z,w]},
        // built from the converted values.
        var jsonBody = "{\"object\" : \"" + gameObject.name + "\", \"position\": [" + xpos + "," + ypos + "," + zpos + "], \"orientation\": [" + xquat + "," + yquat + "," + zquat + "," + wquat + "]}";
        UnityWebRequest www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-set-object-pose", jsonBody);
        www.method = "POST";
        www.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onResponse(www));
    }

    // Coroutine to check the response
    private System.Collections.IEnumerator onResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        // Only a connection error is logged; other failure results pass silently before the
        // request is disposed.
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        }
        req.Dispose();
    }
}
