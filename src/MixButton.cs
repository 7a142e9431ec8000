/*
 * Starts a two-part mix order and filters later picks. The first-step methods store an order name,
 * a part count of two and this button's inherited itemName in the shared AffordanceMenu. The two
 * filters each scan active simObject-tagged objects. They turn off the ray click on objects that
 * lack the needed capability, and on the chosen item, and highlight the others. The tool filter
 * keeps objects with canMix; the container filter keeps graspable containers.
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

public class MixButton : AffButton
{
    public void deactivateNotMixTools()
    {
        // Objects without a TagProvider are passed over entirely, and their click and highlight
        // state stays unchanged.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // The chosen item is disabled even if it is itself a mixing tool, so it cannot be
                // picked twice.
                if (!script.canMix || block.name == itemName) // deactivate if != mixertool
                {
                    RayInteractable clickDetector = block.GetComponent<RayInteractable>();
                    if (clickDetector != null)
                    {
                        clickDetector.enabled = false;
                    }
                }
                else
                {
                    // The robot highlight is turned off on each kept object before its affordance
                    // highlight is turned on. The ray click is left as it was.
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
    public void deactivateNotMixContainer()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // Requires canContain and graspable together. For example, a fixed container with
                // graspable false is disabled.
                if (!script.canContain || !script.graspable || block.name == itemName) // deactivate if != container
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
    public void mixFirstStep()
    {
        // Locating the menu needs AffordanceMenuHolder active in the scene, because
        // GameObject.Find skips inactive objects.
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "mix";
        // Add appends, so any entries already held by orderParts remain.
        affordance.orderParts.Add(itemName);
    }
    public void mixReverseFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "mixReverse";
        affordance.orderParts.Add(itemName);
    }
}
