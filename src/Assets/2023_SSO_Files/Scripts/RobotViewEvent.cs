using System.Collections.Generic;
using UnityEngine;

public class RobotViewEvent : MonoBehaviour
{
    public List<GameObject> visibleObjects;
    
    private void OnTriggerEnter(Collider other)
    {
        // Every entering collider is recorded, highlighted or not, so an object with several
        // colliders is listed once per collider.
        visibleObjects.Add(other.gameObject);
        RobotHighlighter rh = other.gameObject.GetComponent<RobotHighlighter>();
        if (rh != null)
        {
            rh.ToggleHighlight(true);
        }
    }

    //may not need for this, but can be used to activate multiple robots events at once
    private void OnTriggerStay(Collider other)
    {

    }

    private void OnTriggerExit(Collider other)
    {
        RobotHighlighter rh = other.gameObject.GetComponent<RobotHighlighter>();
        if (rh != null)
        {
            rh.ToggleHighlight(false);
        }
        // Remove drops one entry, so each exit balances one enter.
        visibleObjects.Remove(other.gameObject);
    }
}
