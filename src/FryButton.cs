/*
 * Starts a three-part fry order and filters the simObject-tagged scene objects for each later
 * pick. Each of the three first-step methods stores its own order name, the same part count of
 * three and this button's inherited itemName in the shared AffordanceMenu. The three filters each
 * walk every active simObject. They disable the ray click on objects that fail their capability
 * test or carry itemName, and highlight the rest. One filter states its test as the set to drop,
 * the other two as the set to keep.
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

public class FryButton : AffButton

{
    public void fryContainerFirstStep()
    {
        // GameObject.Find sees only active objects, so AffordanceMenuHolder must be active.
        // transform.Find then reaches the AffordanceMenu child even when that child is inactive.
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // The count is three here, where the other order buttons use two. The three fry first
        // steps differ only in the order name they write.
        affordance.partsNeededForCurrentOrder = 3;
        affordance.currentOrder = "fryContainer";
        affordance.orderParts.Add(itemName);
    }
    public void fryStoveFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 3;
        affordance.currentOrder = "fryStove";
        affordance.orderParts.Add(itemName);
    }
    public void fryTargetFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 3;
        affordance.currentOrder = "fryTarget";
        affordance.orderParts.Add(itemName);
    }
    public void deactivateNotContainerNotStove()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // && binds before ||, so this drops an object that cannot fry and is not a
                // graspable, bakeable container, and it also drops the chosen item. Example:
                // canContain, graspable and canBake true with canFry false gives false && true,
                // which is false, so the object is highlighted. With canBake false instead, it
                // gives true && true, so its click is disabled.
                if ((!script.canContain || !script.graspable || !script.canBake) && !script.canFry || block.name == itemName) // deactivate if != container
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
                    // A kept object must carry an AffordanceHighlighter; only the RobotHighlighter
                    // lookup is checked for null.
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void deactivateNotTargetNotStove()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // The condition lists what to keep: a non-graspable container, or anything
                // bakeable, other than the chosen item. Every other object, the chosen item
                // included, loses its ray click.
                if (((script.canContain && !script.graspable) || script.canBake) && block.name != itemName)
                {
                    RobotHighlighter robotHighlighter = block.GetComponent<RobotHighlighter>();
                    if (robotHighlighter != null)
                    {
                        robotHighlighter.enabled = false;
                    }
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
                else
                {
                    RayInteractable clickDetector = block.GetComponent<RayInteractable>();
                    if (clickDetector != null)
                    {
                        clickDetector.enabled = false;
                    }
                }
            }
        }
    }
    public void deactivateNotTargetNotContainer()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // (canContain && !graspable) || (canContain && graspable) reduces to canContain,
                // so graspable has no effect. Example: any container other than the chosen item is
                // highlighted, graspable or not.
                if (((script.canContain && !script.graspable) || (script.canContain && script.graspable)) && block.name != itemName) // deactivate if not any targetable object
                {
                    RobotHighlighter robotHighlighter = block.GetComponent<RobotHighlighter>();
                    if (robotHighlighter != null)
                    {
                        robotHighlighter.enabled = false;
                    }
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
                else
                {
                    // Kept objects leave their RayInteractable untouched. This branch is the only
                    // place the click is changed, and it is only ever switched off.
                    RayInteractable clickDetector = block.GetComponent<RayInteractable>();
                    if (clickDetector != null)
                    {
                        clickDetector.enabled = false;
                    }
                }
            }
        }
    }
}
