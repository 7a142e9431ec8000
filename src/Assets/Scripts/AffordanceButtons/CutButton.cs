/*
 * Cut affordance button: it narrows which scene objects the user can pick and records the start of
 * a two-part "cut" or "cutReverse" order. The two deactivate methods scan every object tagged
 * simObject and use its TagProvider flags. Objects that don't qualify, and the object named
 * itemName, lose ray selection. The ones that do qualify are highlighted. The first-step methods
 * write the order into the AffordanceMenu, add itemName as its first part, and then turn on ray
 * casting.
 */
using UnityEngine;
using Oculus.Interaction;

public class CutButton : AffButton
{

    /// <summary>
    /// Tools are objects whose TagProvider has canCut set; objects without a TagProvider are left
    /// untouched. Qualifying objects must carry an AffordanceHighlighter, since that lookup is used
    /// without a null check.
    /// </summary>
    public void deactivateNotCuttingTools()
    {
        // Find all gameObjects with the tag "simObject"
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("simObject");

        // Loop through each gameObject
        foreach (GameObject obj in gameObjects)
        {
            // Access the TagProvider component on the gameObject
            TagProvider cutComponent = obj.GetComponent<TagProvider>();

            // Check if the component exists
            if (cutComponent != null)
            {
                // The name check excludes the object named itemName even when its flag is set.
                if (!cutComponent.canCut || obj.name == itemName)
                {
                    RayInteractable rayInteractableComponent = obj.GetComponent<RayInteractable>();
                    if (rayInteractableComponent != null)
                    {
                        rayInteractableComponent.enabled = false;
                    }
                }
                else
                {
                    // RobotHighlighter is disabled before the affordance highlight is switched on.
                    RobotHighlighter rh = obj.GetComponent<RobotHighlighter>();
                    if (rh != null)
                    {
                        rh.enabled = false;
                    }
                    obj.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
            }
        }
    }

    /// <summary>
    /// Same scan as deactivateNotCuttingTools, but keyed on cuttable instead of canCut.
    /// </summary>
    public void deactivateNotCuttableObjects()
    {
        // Find all gameObjects with the tag "simObject"
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("simObject");

        // Loop through each gameObject
        foreach (GameObject obj in gameObjects)
        {
            // Access the TagProvider component on the gameObject
            TagProvider cutComponent = obj.GetComponent<TagProvider>();

            // Check if the component exists
            if (cutComponent != null)
            {
                if (!cutComponent.cuttable || obj.name == itemName)
                {
                    RayInteractable rayInteractableComponent = obj.GetComponent<RayInteractable>();
                    if (rayInteractableComponent != null)
                    {
                        rayInteractableComponent.enabled = false;
                    }
                }
                else
                {
                    RobotHighlighter rh = obj.GetComponent<RobotHighlighter>();
                    if (rh != null)
                    {
                        rh.enabled = false;
                    }
                    obj.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
            }
        }
    }

    public void cutFirstStep()
    {
        // GameObject.Find sees only active objects, so AffordanceMenuHolder must be active;
        // transform.Find still reaches an inactive AffordanceMenu child.
        AffordanceMenu affordanceMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordanceMenu.partsNeededForCurrentOrder = 2;
        affordanceMenu.currentOrder = "cut";
        // orderParts.Add does not check for duplicates, so calling this twice adds itemName twice.
        // The order is written before ActivateRayCast, so the menu already holds it when ray
        // selection starts.
        affordanceMenu.orderParts.Add(itemName);
        GameObject.Find("RayCastManager").GetComponent<RayCastManager>().ActivateRayCast();
    }

    public void cutReverseFirstStep()
    {
        // Same as cutFirstStep, except the order name is "cutReverse".
        AffordanceMenu affordanceMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        affordanceMenu.partsNeededForCurrentOrder = 2;
        affordanceMenu.currentOrder = "cutReverse";
        affordanceMenu.orderParts.Add(itemName);
        GameObject.Find("RayCastManager").GetComponent<RayCastManager>().ActivateRayCast();
    }
}
