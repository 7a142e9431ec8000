/*
 * Streams the user's head and hand poses to a local to-update-avatar endpoint in an endless
 * coroutine loop. Each pass maps positions and rotations out of Unity's axes with
 * unityToPybulletPosition and unityToPybulletRotation and writes them as JSON arrays. While a
 * hand's grip trigger is held, the pass also adds the names that hand can grasp and the contents
 * of a held mediumBowl. Controller velocities, a tick timestamp and optional clopen statuses
 * follow. The loop waits for each POST to finish or time out before starting the next pass.
 */
using Oculus.Interaction;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.Networking;

public class QuavovikController : MonoBehaviour
{
    /// <summary>
    /// World poses of these hands and the head are sent each pass; the Grasp objects supply only
    /// the position used in the first-grasp step.
    /// </summary>
    public GameObject rightHand, rightHandGrasp;
    public GameObject leftHand, leftHandGrasp;
    public GameObject head;

    /// <summary>
    /// Names looked up with GameObject.Find while the matching grip trigger is held. Every name
    /// must resolve to an active object carrying a TagProvider, since both results are used without
    /// a null check.
    /// </summary>
    public List<string> rightHandGraspable;
    public List<string> leftHandGraspable;

    /// <summary>
    /// When true, the first-grasp step runs for that hand, and the loop then sets the flag back to
    /// false.
    /// </summary>
    public bool rightHandFirst;
    public bool leftHandFirst;

    public string clopenStatusRight;
    public string clopenStatusLeft;

    public int frameCounter;

    /// <summary>
    /// The right-hand first-grasp step splits entries 0 and 1 at commas and parses three floats in
    /// the invariant culture, so "0.1,0.2,0.3" gives (0.1, 0.2, 0.3).
    /// </summary>
    public Dictionary<string, List<string>> gripData;

    /// <summary>
    /// The coroutine stops only when the GameObject is deactivated or the component destroyed;
    /// disabling the component does not stop it.
    /// </summary>
    void Start()
    {
        StartCoroutine(UpdateQuavovik());
    }

    /// <summary>
    /// Never returns. Each pass yields only on its web request, so passes run back to back at the
    /// pace of the round trip, not once per frame.
    /// </summary>
    IEnumerator UpdateQuavovik()
    {
        while (true)
        {
            //transform position and rotation into a representation Quavovik accepts (x: back/forth, y: up/down, z: left/right)
            Vector3 rightHandPositionMapped = unityToPybulletPosition(rightHand.transform.position);
            Vector3 leftHandPositionMapped = unityToPybulletPosition(leftHand.transform.position);
            Vector3 headPositionMapped = unityToPybulletPosition(head.transform.position);


            // Vector3 text "(x, y, z)" and Quaternion text "(x, y, z, w)" become JSON arrays once
            // the parentheses are swapped for brackets.
            String rightHandPosition = rightHandPositionMapped.ToString().Replace("(", "[");
            rightHandPosition = rightHandPosition.Replace(")", "]");

            String leftHandPosition = leftHandPositionMapped.ToString().Replace("(", "[");
            leftHandPosition = leftHandPosition.Replace(")", "]");

            String headPosition = headPositionMapped.ToString().Replace("(", "[");
            headPosition = headPosition.Replace(")", "]");


            // Transform is a reference, so Rotate turns the hand objects themselves about their
            // local z axis before their rotations are read.
            Transform rightHandTransform = rightHand.transform;
            rightHandTransform.Rotate(0, 0, -90);
            Transform leftHandTransform = leftHand.transform;
            leftHandTransform.Rotate(0, 0, 90);

            Quaternion rightHandMapped = unityToPybulletRotation(rightHandTransform.rotation);
            Quaternion leftHandMapped = unityToPybulletRotation(leftHandTransform.rotation);
            Quaternion headRotationMapped = unityToPybulletRotation(head.transform.rotation);

            String rightHandRotation = rightHandMapped.ToString().Replace("(", "[");
            rightHandRotation = rightHandRotation.Replace(")", "]");
            String leftHandRotation = leftHandMapped.ToString().Replace("(", "[");
            leftHandRotation = leftHandRotation.Replace(")", "]");
            
            string headRotation = headRotationMapped.ToString().Replace("(", "[");
            headRotation = headRotation.Replace(")", "]");


            //construct the initial Json body
            string request = "{\"positionHead\": " + headPosition + ", \"orientationHead\": "
                + headRotation + ", \"positionLeft\": " + leftHandPosition + ", \"orientationLeft\": " + leftHandRotation + ", \"positionRight\":"
                + rightHandPosition + ", \"orientationRight\": " + rightHandRotation;

            //if we are intending to grasp something, tell Quavovik to grasp it

            string contains = "[";
            // The request stays an open JSON object, and each later section appends ",\"key\":
            // value". grasp and heldObjectsContained hold the right hand's lists, while graspLeft
            // and contains hold the left's. Each starts as "[" and always gets a closing "]", so
            // an idle hand sends [].
            string grasp = "[";
            string graspLeft = "[";


            string heldObjectsContained = "[";

            //if the user wants to grasp something
            if (OVRInput.Get(OVRInput.Axis1D.SecondaryHandTrigger) > 0 && rightHandGraspable.Count != 0)
            {
                //loop through each item within quavovik's radius and send info about them
                foreach (string o in rightHandGraspable)
                {
                    GameObject gameObject = GameObject.Find(o);
                    // Runs while rightHandFirst is set and clears it. It parses
                    // gripData["bananaLeft"] and formats the rightHandGrasp position with the
                    // object's mapped rotation into an object/position/orientation fragment.
                    if (rightHandFirst == true)
                    {
                        Debug.Log("First Time Right");
                        rightHandFirst = false;
                        String tempPositionString = gripData["bananaLeft"][0];
                        String tempOrientationString = gripData["bananaLeft"][1];
                        string[] tempPositionNums = tempPositionString.Split(",");
                        string[] tempOrientationNums = tempOrientationString.Split(",");
                        // Fewer than three comma-separated parts throws IndexOutOfRangeException,
                        // and a part that is not a number throws FormatException.
                        float gripPositionX = float.Parse(tempPositionNums[0], CultureInfo.InvariantCulture);
                        float gripPositionY = float.Parse(tempPositionNums[1], CultureInfo.InvariantCulture);
                        float gripPositionZ = float.Parse(tempPositionNums[2], CultureInfo.InvariantCulture);
                        Vector3 gripPosition = new Vector3(gripPositionX, gripPositionY, gripPositionZ);
                        Vector3 pybulletPosition = unityToPybulletPosition(rightHandGrasp.transform.position);
                        Quaternion pybulletOrientation = unityToPybulletRotation(gameObject.transform.rotation);
                        String itemOrientation = pybulletOrientation.ToString().Replace("(", "[");
                        itemOrientation = itemOrientation.Replace(")", "]");
                        String itemPosition = pybulletPosition.ToString().Replace("(", "[");
                        itemPosition = itemPosition.Replace(")", "]");
                        string fillItem = "{\"object\" : \"" + o + "\", \"position\" : " + itemPosition + ",\"orientation\" : " + itemOrientation + "}";
                    }
                    

                    // Only canContain objects whose name contains "mediumBowl" report contents.
                    // These are read from the child "bowlInsideCollider(Clone)" and its
                    // ContainmentDetector, both of which must exist. Each name is appended quoted,
                    // with a trailing comma.
                    if (gameObject.GetComponent<TagProvider>().canContain && gameObject.name.Contains("mediumBowl"))
                    {
                        Debug.Log("Held Object can contain things!");
                        GameObject containmentCollider = gameObject.transform.Find("bowlInsideCollider(Clone)").gameObject;
                        ContainmentDetector currentContained = containmentCollider.GetComponent<ContainmentDetector>();
                        HashSet<string> containedObjects = currentContained.containedItems;
                        
                        foreach (string contained in containedObjects) 
                        {
                            heldObjectsContained += "\"";
                            heldObjectsContained += contained;
                            heldObjectsContained += "\",";
                        }
                    }

                    grasp += "\"";
                    grasp += o;
                    grasp += "\",";
                }
                // The contents list can still be just "[" when no bowl held anything, so the comma
                // is trimmed only if present.
                if (heldObjectsContained.EndsWith(","))
                {
                    heldObjectsContained = heldObjectsContained.Substring(0, heldObjectsContained.Length - 1);
                }

                // Dropping the last character unconditionally relies on the non-empty check above,
                // which guarantees at least one trailing comma. For example, "[\"a\",\"b\","
                // becomes "[\"a\",\"b\"", and the next step adds "]".
                grasp = grasp.Substring(0, grasp.Length - 1);
            }

            grasp += "]";
            heldObjectsContained += "]";
            request += ",\"graspRight\": " + grasp;
            request += ",\"objectsToMoveRight\": " + heldObjectsContained;

            // PrimaryHandTrigger is the left Touch grip. This branch mirrors the right-hand one,
            // except that bowl contents go into contains.
            if (OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger) > 0 && leftHandGraspable.Count != 0)
            {
                //loop through each item within quavovik's radius and send info about them
                foreach (string o in leftHandGraspable)
                {
                    GameObject gameObject = GameObject.Find(o);
                    // One-time left-hand step using gripData["bananaRight"] and leftHandGrasp; its
                    // position string is split but not parsed.
                    if (leftHandFirst == true)
                    {
                        Debug.Log("First Time Right");
                        leftHandFirst = false;
                        String tempPositionString = gripData["bananaRight"][0];
                        string[] tempPositionNums = tempPositionString.Split(",");
                        Vector3 pybulletPosition = unityToPybulletPosition(leftHandGrasp.transform.position);
                        Quaternion pybulletOrientation = unityToPybulletRotation(gameObject.transform.rotation);
                        String itemOrientation = pybulletOrientation.ToString().Replace("(", "[");
                        itemOrientation = itemOrientation.Replace(")", "]");
                        String itemPosition = pybulletPosition.ToString().Replace("(", "[");
                        itemPosition = itemPosition.Replace(")", "]");
                        string fillItem = "{\"object\" : \"" + o + "\", \"position\" : " + itemPosition + ",\"orientation\" : " + itemOrientation + "}";
                    }

                    if (gameObject.GetComponent<TagProvider>().canContain && gameObject.name.Contains("mediumBowl"))
                    {
                        Debug.Log("Held Object can contain things!");
                        GameObject containmentCollider = gameObject.transform.Find("bowlInsideCollider(Clone)").gameObject;
                        ContainmentDetector currentContained = containmentCollider.GetComponent<ContainmentDetector>();
                        HashSet<string> containedObjects = currentContained.containedItems;

                        foreach (string contained in containedObjects)
                        {
                            contains += "\"";
                            contains += contained;
                            contains += "\",";
                        }
                    }

                    graspLeft += "\"";
                    graspLeft += o;
                    graspLeft += "\",";
                }
                if (contains.EndsWith(","))
                {
                    contains = contains.Substring(0, contains.Length - 1);
                }

                graspLeft = graspLeft.Substring(0, graspLeft.Length - 1);
            }

            graspLeft += "]";
            contains += "]";
            request += ",\"graspLeft\": " + graspLeft;
            request += ",\"objectsToMoveLeft\": " + contains;

            // Velocities are read in tracking space and passed through the position mapping, so
            // their axes are reordered the same way; (1, 2, 3) becomes (3, -1, 2).
            Vector3 leftVelocity = unityToPybulletPosition(OVRInput.GetLocalControllerVelocity(OVRInput.Controller.LTouch));
            String leftVelocityPos = leftVelocity.ToString().Replace("(", "[");
            leftVelocityPos = leftVelocityPos.Replace(")", "]");

            Vector3 leftAngularPos = unityToPybulletPosition(OVRInput.GetLocalControllerAngularVelocity(OVRInput.Controller.LTouch));
            String leftAngularVelocity = leftAngularPos.ToString().Replace("(", "[");
            leftAngularVelocity = leftAngularVelocity.Replace(")", "]");

            Vector3 rightVelocity = unityToPybulletPosition(OVRInput.GetLocalControllerVelocity(OVRInput.Controller.RTouch));
            String rightVelocityPos = rightVelocity.ToString().Replace("(", "[");
            rightVelocityPos = rightVelocityPos.Replace(")", "]");

            Vector3 rightAngularPos = unityToPybulletPosition(OVRInput.GetLocalControllerAngularVelocity(OVRInput.Controller.RTouch));
            String rightAngularVelocity = rightAngularPos.ToString().Replace("(", "[");
            rightAngularVelocity = rightAngularVelocity.Replace(")", "]");

            request += ",\"velocityLeft\": " + leftVelocityPos;
            request += ",\"angularVelocityLeft\": " + leftAngularVelocity;
            request += ",\"velocityRight\": " + rightVelocityPos;
            request += ",\"angularVelocityRight\": " + rightAngularVelocity;

            // DateTime.Now.Ticks counts 100-nanosecond intervals of local time and is sent as a
            // quoted string, not a number.
            string unitTicks = System.DateTime.Now.Ticks.ToString();
            request += ", \"t\": \"" + unitTicks + "\"";

            if (clopenStatusRight != "") { //if the user has interacted with the object
                request += ", \"clopenRight\": \"" + clopenStatusRight + "\"";
            }

            if (clopenStatusLeft != "") { //if the user has interacted with the object
                request += ", \"clopenLeft\": \"" + clopenStatusLeft + "\"";
            }

            // The optional clopen keys come last, just before the closing brace.
            request += "}";

            Debug.Log("BEATEST_FINAL_REQUEST: " + request);
            
            // Put attaches the JSON as a raw body, and the method is then changed to POST.
            var www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-update-avatar", request);
            
            {
                www.method = "POST";
                // The timeout is in seconds. An unanswered request fails after 1 s, its error is
                // logged, and the loop moves on; both outcomes dispose the request.
                www.timeout = 1;
                www.SetRequestHeader("Content-Type", "application/json");
                // The loop suspends here until the request completes, so at most one avatar update
                // is in flight.
                yield return www.SendWebRequest();


                if (www.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError(www.error);
                    www.Dispose();
                }
                else
                {
                    www.Dispose();
                }

      
            }
            
        }
    }
    /// <summary>
    /// Maps Unity (x, y, z) to (z, -x, y), so Unity's forward axis becomes x, its right axis
    /// becomes -y, and its up axis becomes z. For example, (1, 2, 3) gives (3, -1, 2).
    /// </summary>
    public Vector3 unityToPybulletPosition(Vector3 unityPosition)
    {
        //take in a unity position vector, and return it as one usable by the
        //pybullet and the URDF Model
        return new Vector3(unityPosition[2], -unityPosition[0], unityPosition[1]);
    }

    /// <summary>
    /// Maps quaternion (x, y, z, w) to (-z, x, -y, w), keeping w; (0.1, 0.2, 0.3, 0.9) gives (-0.3,
    /// 0.1, -0.2, 0.9).
    /// </summary>
    public Quaternion unityToPybulletRotation(Quaternion unityRotation)
    {
        //take in a unity position quaternion, and return it as one usable by the
        //pybullet and the URDF Model
        return new Quaternion(-unityRotation[2], unityRotation[0],-unityRotation[1],unityRotation[3]);
    }
}
