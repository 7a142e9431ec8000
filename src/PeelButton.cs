/*
 * Starts a two-part peel order and restricts which objects stay pickable. The first-step methods
 * set an order name, a part count of two and this button's inherited itemName on the shared
 * AffordanceMenu. The two filters walk active simObject-tagged objects. One keeps peelable items
 * and the other keeps peeling tools. Everything else, plus the chosen item, loses its ray click,
 * while kept objects get the affordance highlight.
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

public class PeelButton : AffButton
{
    public void deactivateNotPeelableItems()
    {
        // Blocks lacking a TagProvider are skipped and keep their current state.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // An object stays pickable only with peelable set and a name other than itemName.
                if (!script.peelable || block.name == itemName) // deactivate if != peelable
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
                    // There is no null check here, so kept objects must carry an
                    // AffordanceHighlighter.
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void deactivateNotPeelingTools()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // This tests canPeel, the tool flag, rather than peelable, the item flag used in
                // the filter above.
                if (!script.canPeel || block.name == itemName) // deactivate if != peeler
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
    public void peelFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Two parts: this item and one more pick. The reverse variant differs only in the order
        // name.
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "peel";
        // The item is appended, leaving any earlier orderParts entries in place.
        affordance.orderParts.Add(itemName);
    }
    public void peelReverseFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "peelReverse";
        affordance.orderParts.Add(itemName);
    }
}
