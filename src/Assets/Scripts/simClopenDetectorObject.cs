/*
 * Tells the QuavovikController which way a hand would move a door-like object. When a collider
 * tagged RightHand or LeftHand enters this trigger, it reads the current status from the
 * DoorManager and stores the opposite in that hand's clopen status: "close" for an open door and
 * "open" otherwise. Leaving the trigger clears that status to an empty string. A DoorManager with
 * a single door is handled first; one with both freezer and fridge doors uses objectName to pick
 * which status to read. The right-hand path logs each decision, while the left-hand path gets the
 * same result with conditional expressions.
 */
using UnityEngine;

public class simClopenDetectorObject : MonoBehaviour
{
    public QuavovikController quavovikController;
    public DoorManager dm;
    public string objectName;

    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {


        if (other.gameObject.tag == "RightHand")
        {
            Debug.Log("Clopenable link in range of right hand");

            //check if simulated door
            if (dm.door != null)
            {
                Debug.Log("Clopenable object has one door");

                // Any status other than "open", including null or an unset string, leads to
                // "open", so a door whose status was never set is treated as closed.
                if (dm.doorStatus == "open")
                {
                    Debug.Log("Set clopenable status to close");
                    quavovikController.clopenStatusRight = "close";
                }
                else
                {
                    Debug.Log("Set clopenable status to open");
                    quavovikController.clopenStatusRight = "open";
                }
            }

            //check if simulated fridge/freezer
            else if (dm.freezerDoor != null && dm.fridgeDoor != null)
            {
                Debug.Log("Clopenable object is freezerfridge");
                // If objectName is neither "freezer" nor "fridge", no branch matches and the
                // right-hand status keeps whatever value it had before.
                if (objectName == "freezer")
                {
                    if (dm.freezerDoorStatus == "open")
                    {
                        Debug.Log("Set clopenable status of freezer to close");
                        quavovikController.clopenStatusRight = "close";
                    }
                    else
                    {
                        Debug.Log("Set clopenable status of freezer to open");
                        quavovikController.clopenStatusRight = "open";
                    }
                }
                else if (objectName == "fridge")
                {
                    if (dm.fridgeDoorStatus == "open")
                    {
                        Debug.Log("Set clopenable status of fridge to close");
                        quavovikController.clopenStatusRight = "close";
                    }
                    else
                    {
                        Debug.Log("Set clopenable status of fridge to open");
                        quavovikController.clopenStatusRight = "open";
                    }
                }

            }
        }

        //left hand
        if (other.gameObject.tag == "LeftHand")
        {

            Debug.Log("Clopenable link in range of left hand");

            //check if simulated door
            if (dm.door != null)
            {
                // Same rule as the right hand: an "open" door gives "close", and every other
                // status gives "open".
                quavovikController.clopenStatusLeft = dm.doorStatus == "open" ? "close" : "open";
            }

            //check if simulated fridge/freezer
            else if (dm.freezerDoor != null && dm.fridgeDoor != null)
            {
                if (objectName == "freezer")
                {
                    quavovikController.clopenStatusLeft = dm.freezerDoorStatus == "open" ? "close" : "open";
                }
                else if (objectName == "fridge")
                {
                    quavovikController.clopenStatusLeft = dm.fridgeDoorStatus == "open" ? "close" : "open";
                }
            }
        }

    }

    private void OnTriggerExit(Collider other)
    {
        var linkObj = gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;

        // Each exit resets only the leaving hand's status, so the other hand's pending action
        // survives.
        if (other.gameObject.tag == "RightHand")
            quavovikController.clopenStatusRight = "";
        if (other.gameObject.tag == "LeftHand")
            quavovikController.clopenStatusLeft = "";
    }

}
