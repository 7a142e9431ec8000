/*
 * While its grab flag is on, each Update turns the object's current rotation into a hinge angle in
 * radians. It stores that angle in the matching door type held by AttributeProvider, then POSTs a
 * JSON body with the object name, jointName and angle. A coroutine waits for each reply, logs it
 * and disposes the request. One request starts per frame for as long as the door is held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class URDFDoorGrabHandler : MonoBehaviour
{
  private bool currentlyGrabbed = false; // Whether the object is currently grabbed
  public float startAngle = 90.0f;
  public String jointName;

  public void toggleGrab(bool toggle)
  {
    currentlyGrabbed = toggle;
  }

  // Update is called once per frame
  void Update()
  {
    if (currentlyGrabbed)
    {
      updateJointInSim();
    }
  }
  public void updateJointInSim()
  {
    Debug.Log("Sending joint update!");

    // If the attributes match none of the three door types, the angle stays 0 and 0 is still sent.
    float angle = 0;

    if (gameObject.GetComponent<AttributeProvider>().attributes is FridgeDoor fridgeDoor)
    {
      // The Y rotation is offset by startAngle, wrapped and negated in radians; for example, a yaw
      // of 30 with startAngle 90 gives 120 degrees, which becomes -2.094.
      angle = -(((transform.rotation.eulerAngles[1] + startAngle) % 360) * (float)Math.PI / 180f);
      fridgeDoor.joints.fridge_hinge[0] = angle;
      gameObject.GetComponent<AttributeProvider>().attributes = fridgeDoor;
    }
    else if (gameObject.GetComponent<AttributeProvider>().attributes is FreezerDoor freezerDoor)
    {
      angle = -(((transform.rotation.eulerAngles[1] +startAngle) % 360)  * (float)Math.PI / 180f);
      freezerDoor.joints.freezer_hinge[0] = angle;
      gameObject.GetComponent<AttributeProvider>().attributes = freezerDoor;
    }
    else if (gameObject.GetComponent<AttributeProvider>().attributes is KitchenStoveDoor stoveDoor)
    {
      // The stove door reads the Z rotation with no startAngle offset; for example, 45 degrees
      // becomes -0.785.
      angle = -((transform.rotation.eulerAngles[2] % 360) * (float)Math.PI / 180f);
      stoveDoor.joints.kitchenstove_hinge[0] = angle;
      gameObject.GetComponent<AttributeProvider>().attributes = stoveDoor;
    }
    // Cultures that write decimals with a comma would otherwise produce an invalid JSON number.
    var angleStr = angle.ToString().Replace(",", ".");
    var jsonBody = "{\"object\" : \"" + gameObject.name + "\", \"joint\": \"" + jointName + "\",\"position\": " + angleStr + "}";
    Debug.Log(jsonBody);
    UnityWebRequest www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-set-joint", jsonBody);
    // Put builds a request that carries the raw string body, and the method is then switched to
    // POST.
    www.method = "POST";
    www.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onResponse(www));
  }

  private System.Collections.IEnumerator onResponse(UnityWebRequest req)
  {
    yield return req.SendWebRequest();
    // A failure is only logged, and the response text is logged and the request disposed either
    // way.
    if (req.result != UnityWebRequest.Result.Success)
    {
      Debug.Log("Network error has occured: " + req.error);
    }
    Debug.Log(req.downloadHandler.text);
    req.Dispose();
  }
}
