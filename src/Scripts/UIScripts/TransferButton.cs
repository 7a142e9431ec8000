/*
 * Drives the first step of a transfer order from an affordance button. deactivateNotTransferable
 * turns off ray picking on every tagged object that is not both graspable and a container, and on
 * the button's own item. It highlights the remaining ones as possible targets. The two step
 * methods set the affordance menu to a two-part "transfer" or "transferReverse" order and add this
 * item as its first part.
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction;

public class TransferButton : AffButton // Transfer Button
{
    public void deactivateNotTransferable()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("simObject"))
        {
            if (obj.GetComponent<TagProvider>() != null)
            {
                // Example: a graspable bowl that is not this item stays pickable and is
                // highlighted, while a non-graspable container or the source item itself loses ray
                // interaction.
                if (!(obj.GetComponent<TagProvider>().canContain && obj.GetComponent<TagProvider>().graspable) || obj.name == itemName)
                {
                    RayInteractable rayInteractable = obj.GetComponent<RayInteractable>();
                    if (rayInteractable != null)
                    {
                        rayInteractable.enabled = false;
                    }
                }
                else
                {
                    RobotHighlighter highlighter = obj.GetComponent<RobotHighlighter>();
                    if (highlighter != null) {
                        highlighter.enabled = false;
                    }
                    AffordanceHighlighter affordanceHighlighter = obj.GetComponent<AffordanceHighlighter>();
                    // Objects reaching this branch must carry an AffordanceHighlighter, because it
                    // is used without a check.
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }

    public void transferFirstStep()
    {
        GameObject affButtonsMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu transferAffordanceMenu = affButtonsMenu.GetComponent<AffordanceMenu>();

        // Two parts are needed: this item now and the object picked next.
        transferAffordanceMenu.partsNeededForCurrentOrder = 2;
        transferAffordanceMenu.currentOrder = "transfer";
        transferAffordanceMenu.orderParts.Add(itemName); // Add first part of order in here;
    }

    public void transferReverseFirstStep()
    {
        GameObject affButtonsMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu transferAffordanceMenu = affButtonsMenu.GetComponent<AffordanceMenu>();

        transferAffordanceMenu.partsNeededForCurrentOrder = 2;
        // Same set-up as transferFirstStep, differing only in the order name, which the affordance
        // menu uses to tell the direction apart.
        transferAffordanceMenu.currentOrder = "transferReverse";
        transferAffordanceMenu.orderParts.Add(itemName); // Add first part of order in here;
    }
}
