/*
 * Builds a three-part "wash" order in two steps. washFirstStep records "sink" as the first part,
 * leaves only objects whose names contain one of the listed produce words pickable and
 * highlighted, and makes the menu pass rays through. washSecondStep then leaves only containing
 * objects other than the sink as pickable destinations. Every other tagged object has its ray
 * interaction switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction;

public class WashButton : AffButton
{
    public void deactivateNotWashableObjects()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("simObject"))
        {
            if (obj.GetComponent<TagProvider>() != null)
            {
                // Matching is by substring of the object name and is case-sensitive. Example:
                // "tomato2" is washable and highlighted, while "Tomato" or the sink loses ray
                // interaction.
                if (!(obj.name.Contains("broccoli") || obj.name.Contains("lettuce") || obj.name.Contains("apple") || obj.name.Contains("tomato") || obj.name.Contains("potato") || obj.name.Contains("carrot")) || obj.name == "sink")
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
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }

    public void deactivateNotDestinationContainers()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("simObject"))
        {
            if (obj.GetComponent<TagProvider>() != null)
            {
                // The sink is excluded even though it may contain, since it is already the first
                // order part.
                if (!obj.GetComponent<TagProvider>().canContain || obj.name == "sink")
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
                    affordanceHighlighter.ToggleHighlight(true);
                }
            }
        }
    }

    public void washFirstStep()
    {
        GameObject affButtonsMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu washAffordanceMenu = affButtonsMenu.GetComponent<AffordanceMenu>();

        // Three parts: the sink, the washed item, and the destination container.
        washAffordanceMenu.partsNeededForCurrentOrder = 3;
        washAffordanceMenu.currentOrder = "wash";
        washAffordanceMenu.orderParts.Add("sink"); // Add first part of order in here;
        // Objects are filtered before rays pass through the menu, so only washable items can be
        // hit next.
        deactivateNotWashableObjects();
        washAffordanceMenu.makeMenuRayPassthrough();
    }

    public void washSecondStep()
    {
        // Called after the item is chosen, so only destination containers stay pickable.
        deactivateNotDestinationContainers();
    }
}
