using System.Collections.Generic;
using UnityEngine;

// On a bowl's inside collider: the kitchen objects that are inside the bowl
public class ContainmentDetector : MonoBehaviour
{
    public HashSet<string> containedItems = new HashSet<string>();

    private void OnTriggerEnter(Collider other)
    {
        Oculus.Interaction.AffordanceEventHandler handler = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>();
        if (handler != null && handler.parentObj != null && handler.parentObj != transform.parent.gameObject)
        {
            containedItems.Add(handler.parentObj.name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Oculus.Interaction.AffordanceEventHandler handler = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>();
        if (handler != null && handler.parentObj != null)
        {
            containedItems.Remove(handler.parentObj.name);
        }
    }
}
