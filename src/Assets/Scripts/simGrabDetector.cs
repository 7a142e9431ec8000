/*
 * Sits on a hand's trigger and keeps QuavovikController's per-hand graspable lists in step with
 * what that hand touches. When a collider tagged simObject enters, its AffordanceEventHandler
 * gives a parent object; if that parent's TagProvider marks it graspable, its name is added to the
 * list chosen by side. On exit the same name is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class simGrabDetector : MonoBehaviour
{
    public QuavovikController quavovikController;
    public string side;

    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "simObject"){

            Debug.Log("BEATEST: Graspable object " + other.gameObject.name + " in range");
            var linkObj = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;

            if (linkObj.GetComponent<TagProvider>().graspable)
            {
                // side must be exactly "right" or "left"; any other value adds nothing.
                if (side == "right")
                {
                    quavovikController.rightHandGraspable.Add(linkObj.name);
                }

                else if (side == "left")
                {
                    quavovikController.leftHandGraspable.Add(linkObj.name);
                }

            }
        }
    }

    private void OnTriggerExit(Collider other)
    {

        if (other.gameObject.tag == "simObject")
        {
            var linkObj = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj;

            if (linkObj.GetComponent<TagProvider>().graspable)
            {
                if (side == "right")
                {
                    quavovikController.rightHandGraspable.Remove(linkObj.name);
                }

                else if (side == "left")
                {
                    quavovikController.leftHandGraspable.Remove(linkObj.name);
                }
            }
        }

    }
}
