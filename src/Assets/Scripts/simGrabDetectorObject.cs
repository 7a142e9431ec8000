using System.Collections.Generic;
using UnityEngine;

public class simGrabDetectorObject : MonoBehaviour
{
    public QuavovikController quavovikController;

    void Start()
    {
        
    }

    //issue: trigger is on an objects children so it doesn't know the parent object 
    //need to hope that collider radius is small enough that it only is activated by child of object
    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "RightHand")
        {

            // The link parent's name is the key, so all children of one link share a single entry.
            var linkObj = gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;
            Debug.Log("BEATEST: Graspable object " + gameObject.name + " with parent " + linkObj.name + " in range of right hand");

            //TO UNITY: issue: duplicate links in start interaction event - required to set static trigger colliders
            if (!quavovikController.rightHandGraspable.Contains(linkObj.name))
            {
                // This is set only when the link is newly added, and never cleared in this class.
                quavovikController.rightHandFirst = true;
                Debug.Log("First right enter " + linkObj.name + " " + Time.deltaTime.ToString());
                // The Contains check keeps one entry per link when several child triggers enter.
                quavovikController.rightHandGraspable.Add(linkObj.name);
            }            

        }

        if (other.gameObject.tag == "LeftHand")
        {

            var linkObj = gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;
            Debug.Log("BEATEST: Graspable object " + gameObject.name + " with parent " + linkObj.name + " in range of left hand");

            //TO UNITY: issue: duplicate links in start interaction event - required to set static trigger colliders
            if (!quavovikController.leftHandGraspable.Contains(linkObj.name))
            {
                quavovikController.leftHandFirst = true;
                Debug.Log("First left enter " + linkObj.name + " " + Time.deltaTime.ToString());
                quavovikController.leftHandGraspable.Add(linkObj.name);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // It is fetched before the tag check, so every exit needs an AffordanceEventHandler on
        // this object.
        var linkObj = gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;

        if (other.gameObject.tag == "RightHand")
        {

            Debug.Log("BEATEST: Graspable object " + gameObject.name + " with parent " + linkObj.name + "no longer in range of right hand");

            //TO UNITY: issue: duplicate links in start interaction event - required to set static trigger colliders
            if (quavovikController.rightHandGraspable.Contains(linkObj.name))
            {
                // Any child's exit removes the link's entry, even if another child of that link is
                // still in range.
                quavovikController.rightHandGraspable.Remove(linkObj.name);
            }
        }

        if (other.gameObject.tag == "LeftHand")
        {

            Debug.Log("BEATEST: Graspable object " + gameObject.name + " with parent " + linkObj.name + "no longer in range of left hand");

            //TO UNITY: issue: duplicate links in start interaction event - required to set static trigger colliders
            if (quavovikController.leftHandGraspable.Contains(linkObj.name))
            {
                quavovikController.leftHandGraspable.Remove(linkObj.name);
            }

        }
    }

}
