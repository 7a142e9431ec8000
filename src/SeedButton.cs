/*
 * Starts a two-part seed order and filters which objects can still be picked. The first-step
 * methods store an order name, a part count of two and this button's inherited itemName in the
 * shared AffordanceMenu. The two filters walk active simObject-tagged objects. One keeps seedable
 * objects and the other keeps seeding tools. The ray click is disabled on all others and on the
 * chosen item, and the kept objects are highlighted.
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

public class SeedButton : AffButton
{
    public void deactivateNotSeedableObjects()
    {
        // Objects without a TagProvider are passed over and keep their current state.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // An object stays pickable only with seedable set and a name other than itemName.
                if (!script.seedable || block.name == itemName) // deactivate if != seedable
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
                    // Called without a null check, so each kept object needs an
                    // AffordanceHighlighter.
                    AffordanceHighlighter affordanceHighlighter = block.GetComponent<AffordanceHighlighter>();
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }
    public void deactivateNotSeedingTools()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject block in blocks)
        {
            TagProvider script = block.GetComponent<TagProvider>();
            if (script != null)
            {
                // This tests canSeed, the tool flag, rather than seedable, the object flag used in
                // the filter above.
                if (!script.canSeed || block.name == itemName) // deactivate if != seeder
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
    public void seedFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Two parts: this item and the next pick. The reverse variant differs only in the order
        // name.
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "seed";
        // The item is appended, so earlier orderParts entries remain.
        affordance.orderParts.Add(itemName);
    }
    public void seedReverseFirstStep()
    {
        AffordanceMenu affordance = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordance.partsNeededForCurrentOrder = 2;
        affordance.currentOrder = "seedReverse";
        affordance.orderParts.Add(itemName);
    }
}
