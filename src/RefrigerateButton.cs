/*
 * Starts a two-part refrigerate order and immediately filters the scene for the second pick. Each
 * first-step method stores an order name, a part count of two and this button's inherited itemName
 * in the shared AffordanceMenu, then calls one filter. The forward order keeps refrigerators; the
 * reverse order keeps containers whose temperature can change. Each filter disables the ray click
 * on all other active simObject objects, and on the chosen item, and highlights what it keeps.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using RosMessageTypes.BufferserverOp;
using Oculus.Interaction;
using Oculus.Interaction.Effects;
using Unity.XR.CoreUtils;
using Unity.VisualScripting;
using Whisper.Utils;

public class RefrigerateButton : AffButton
{
    public void deactivateNotRefrigerateContainers()
    {
        // FindGameObjectsWithTag returns only active objects, and blocks without a TagProvider are
        // skipped.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // Kept objects need both canContain and temperatureUpdateable. For example, a
                // container with temperatureUpdateable false is disabled.
                if (!script.canContain || !script.temperatureUpdateable || block.name == itemName) // deactivate if != container
                {
                    RayInteractable clickDetector = block.GetComponent<RayInteractable>();
                    if (clickDetector != null)
                    {
                        clickDetector.enabled = false;
                    }
                }
                else
                {
                    RobotHighlighter robotHighlighter = block.GetComponent<RobotHighlighter>();
                    if (robotHighlighter != null)
                    {
                        robotHighlighter.enabled = false;
                    }
                    // This component is used unchecked, so each kept container must carry it.
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void deactivateNotRefrigerator()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // Only objects with canRefrigerate, other than the chosen item, stay pickable.
                if (!script.canRefrigerate || block.name == itemName) // deactivate if != refrigerator
                {
                    RayInteractable clickDetector = block.GetComponent<RayInteractable>();
                    if (clickDetector != null)
                    {
                        clickDetector.enabled = false;
                    }
                }
                else
                {
                    RobotHighlighter robotHighlighter = block.GetComponent<RobotHighlighter>();
                    if (robotHighlighter != null)
                    {
                        robotHighlighter.enabled = false;
                    }
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void refrigerateFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "refrigerate";
        // The item is appended before filtering, and the filter reads the same itemName to exclude
        // it.
        affordance.orderParts.Add(itemName);
        // The order state is written first, then the scene is narrowed to refrigerators for the
        // next pick.
        deactivateNotRefrigerator();
    }
    public void refrigerateReverseFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "refrigerateReverse";
        affordance.orderParts.Add(itemName);
        // The reverse order filters for temperature-updateable containers instead of
        // refrigerators.
        deactivateNotRefrigerateContainers();
    }
}
