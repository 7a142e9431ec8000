/*
 * Keeps a door joint in step with how the user turns the door's model. While the grab flag is set,
 * Update calls updateJointInSim each frame. That method turns the rotation relative to startAngle
 * into a joint angle in radians and stores it in the AttributeProvider data. It then POSTs the
 * angle as JSON to a local to-set-joint endpoint. Each request runs in its own onResponse
 * coroutine, which logs the reply and disposes the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;


public class DoorGrabHandler : MonoBehaviour
{
    /// <summary>
    /// Only toggleGrabbed flips this flag, so grab and release calls must come in pairs; an
    /// unpaired call leaves updates running or stopped.
    /// </summary>
    private bool currentlyGrabbed = false;

    /// <summary>
    /// Rotation in degrees that maps to joint value 0.
    /// </summary>
    public float startAngle;

    public string jointName;

    public void toggleGrabbed()
    {
        currentlyGrabbed = !currentlyGrabbed;
    }

    void Update()
    {

        // One request is sent per frame while grabbed, and none is awaited, so several can be in
        // flight at once.
        if(currentlyGrabbed) 
        {
            updateJointInSim();
        }

    }

    public void updateJointInSim() 
    {
        Debug.Log("Sending joint update!");
        float degrees = 0f;
        float newJointAngle = 0f;
        AttributeProvider attributeProvider = gameObject.GetComponent<AttributeProvider>();
        if(attributeProvider.attributes is FridgeDoor) 
        {
            FridgeDoor attributes = (FridgeDoor)gameObject.GetComponent<AttributeProvider>().attributes;
            double oldDegrees = attributes.joints.fridge_hinge[0] * Mathf.Deg2Rad;
            Debug.Log("Old degrees " + oldDegrees.ToString());
            // Fridge and freezer doors use the Y euler angle with the sign negated. For example, Y
            // = 100 and startAngle = 10 give 90 degrees and a joint value of -1.5708 rad. C# %
            // keeps the sign of its left operand, so the result lies between -360 and 360.
            degrees = (transform.rotation.eulerAngles[1] - startAngle) % 360;
            Debug.Log("Current degrees" + degrees.ToString());
            newJointAngle = (degrees * -Mathf.Deg2Rad);
            attributes.joints.fridge_hinge[0] = newJointAngle;
            gameObject.GetComponent<AttributeProvider>().attributes = attributes;
        } 
        else if (attributeProvider.attributes is FreezerDoor) 
        {
            FreezerDoor attributes = (FreezerDoor)gameObject.GetComponent<AttributeProvider>().attributes;
            degrees = (transform.rotation.eulerAngles[1] - startAngle) % 360;
            newJointAngle = (degrees * -Mathf.Deg2Rad);
            attributes.joints.freezer_hinge[0] = newJointAngle;
            gameObject.GetComponent<AttributeProvider>().attributes = attributes;            
        }
        else if(attributeProvider.attributes is KitchenStoveDoor) 
        {
            Debug.Log("This is a stovedoor!");
            KitchenStoveDoor attributes = (KitchenStoveDoor)gameObject.GetComponent<AttributeProvider>().attributes;
            // The stove door turns about X and keeps the sign: X = 40 and startAngle = 0 give
            // 0.698 rad.
            degrees = (transform.rotation.eulerAngles[0] - startAngle) % 360;
            newJointAngle = (degrees * Mathf.Deg2Rad);
            attributes.joints.kitchenstove_hinge[0] = newJointAngle;
            gameObject.GetComponent<AttributeProvider>().attributes = attributes;
        }

        // float.ToString follows the current culture; swapping a decimal comma for a dot keeps a
        // valid JSON number, so "-1,5708" becomes "-1.5708". If no door type matched, 0 is sent.
        string newJointAngleString = newJointAngle.ToString().Replace(",", ".");
        string doorRequest = "{\"object\" : \"" + gameObject.name + "\", \"joint\": \"" + jointName + "\",\"position\": " + newJointAngleString + "}";
        Debug.Log(doorRequest);
        // Put attaches the JSON as a raw body, and the method is then switched to POST.
        UnityWebRequest doorWebRequest = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-set-joint", doorRequest);
        doorWebRequest.method = "POST";
        doorWebRequest.SetRequestHeader("Content-Type", "application/json");

        StartCoroutine(onResponse(doorWebRequest));
    }

    IEnumerator onResponse(UnityWebRequest req)
    {
        // Suspends until the request finishes; on failure the error is logged, but the body is
        // still printed and the request disposed.
        yield return req.SendWebRequest();


        if (req.result != UnityWebRequest.Result.Success)
        {
                Debug.Log("Network error has occured: " + req.error);
        }
        Debug.Log(req.downloadHandler.text);
        req.Dispose();
    }
}
