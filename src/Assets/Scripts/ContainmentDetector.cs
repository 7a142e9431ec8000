using System.Collections.Generic;
using UnityEngine;

// On a bowl's inside collider: the kitchen objects that are inside the bowl
public class ContainmentDetector : MonoBehaviour
{
    public HashSet<string> containedItems = new HashSet<string>();

    // The colliders inside: an item stays contained while one of its colliders is still inside
    private List<Collider> insideColliders = new List<Collider>();

    private void OnTriggerEnter(Collider other)
    {
        Oculus.Interaction.AffordanceEventHandler handler = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>();
        // Colliders of the bowl itself (this object's parent) are skipped, so a bowl never
        // contains itself. This object must have a parent.
        if (handler != null && handler.parentObj != null && handler.parentObj != transform.parent.gameObject)
        {
            insideColliders.Add(other);
            // Items are kept by name, so two objects that share a name count as one.
            containedItems.Add(handler.parentObj.name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Oculus.Interaction.AffordanceEventHandler handler = other.gameObject.GetComponent<Oculus.Interaction.AffordanceEventHandler>();
        if (handler != null && handler.parentObj != null)
        {
            insideColliders.Remove(other);
            // The name stays while another collider of an object with that name is still inside.
            // Destroyed colliders compare equal to null and are skipped.
            if (!insideColliders.Exists(c => c != null && c.GetComponent<Oculus.Interaction.AffordanceEventHandler>().parentObj.name == handler.parentObj.name))
            {
                containedItems.Remove(handler.parentObj.name);
            }
        }
    }
}
