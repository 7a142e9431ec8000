using System.Collections.Generic;
using UnityEngine;

// TeleportHighlightManager manages the highlights of all teleport points in the scene.
public class TeleportHighlightManager : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start, so points spawned or tagged later are never highlighted.
    /// </summary>
    private List<GameObject> teleportPoints; // List of all teleport points in the scene

    // Start is called before the first frame update
    void Start()
    {
        // Get all teleport points in the scene
        teleportPoints = new List<GameObject>(GameObject.FindGameObjectsWithTag("TeleportPoint"));
    }

    // Set the highlight state of all teleport points
    public void highlightTeleportPoints(bool state)
    {
        foreach (var point in teleportPoints)
        {
            // If state is true, activate highlight; otherwise, deactivate highlight
            if (state)
            {
                // Every point tagged "TeleportPoint" must carry a TeleportPointHighlight
                // component.
                point.GetComponent<TeleportPointHighlight>().SetActive();
            }
            else
            {
                point.GetComponent<TeleportPointHighlight>().SetInactive();
            }
        }
    }
}
