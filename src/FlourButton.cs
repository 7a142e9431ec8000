/*
 * Starts a two-part flour order and narrows which scene objects can still be picked. The
 * first-step methods write an order name, a part count of two and this button's inherited itemName
 * into the shared AffordanceMenu. The two filter methods walk every active object tagged
 * simObject. Each one switches off the ray click on objects that fail its test, and on the chosen
 * item, and highlights the objects that pass.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using static UnityEngine.Rendering.DebugUI.Table;
using RosMessageTypes.BufferserverOp;
using Oculus.Interaction;
using Oculus.Interaction.Effects;
using Unity.XR.CoreUtils;
using Unity.VisualScripting;
using Whisper.Utils;

public class FlourButton : AffButton
{
    public void deactivateNotFlourContainers()
    {
        // FindGameObjectsWithTag returns only active objects. Blocks without a TagProvider are
        // skipped, so they keep whatever click and highlight state they already had.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // Non-containers and the already chosen item lose their ray click. A container
                // that passes keeps its RayInteractable as it is, because nothing here turns one
                // back on.
                if (!script.canContain || block.name == itemName) // deactivate if != container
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
                    // RobotHighlighter is null-checked, but this component is not, so every
                    // container that reaches this branch needs an AffordanceHighlighter.
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void deactivateNotFlourSources()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // script.gameObject is the block itself, so only an object named exactly flourBag
                // stays selectable, and only when it is not the item already picked.
                if (script.gameObject.name != "flourBag" || block.name == itemName) // deactivate if not flour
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
    public void flourFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Two parts: this item and the one picked next. The reverse variant below sets the same
        // count under a different order name.
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "flour";
        // Add appends rather than replaces, so orderParts keeps any entries it already held.
        affordance.orderParts.Add(itemName);
    }
    public void flourReverseFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "flourReverse";
        affordance.orderParts.Add(itemName);
    } 
}
