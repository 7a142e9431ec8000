/*
 * Starts a two-part mash order and filters the scene in the same call. mashFirstStep keeps mashing
 * tools highlighted, and mashReverseFirstStep keeps containers that can be mashed highlighted.
 * Both then call makeMenuRayPassthrough on the shared AffordanceMenu. Unlike the grind steps, the
 * direction is fixed by which step is called, not by the item's flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction;

public class MashButton : AffButton
{
    public void deactivateNotMashTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate MASHING TOOLS
                if (tp.canMash && x.name != itemName)
                {
                    // Tools with canMash, other than the item itself, are highlighted.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void deactivateNotMashIngredients()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate things that can be mashed
                if (tp.mashable && tp.canContain && x.name != itemName)
                {
                    // A match needs both mashable and canContain; mashable alone is not enough.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    // The item itself is also sent here and loses ray interaction.
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void mashFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "mash";
        // The part is added before filtering, so itemName is already recorded when the scene is
        // narrowed.
        am.orderParts.Add(itemName);
        // Deactivate everything that is not a mashing tool
        deactivateNotMashTools();
        // Deactivate the main menu
        am.makeMenuRayPassthrough();
    }

    public void mashReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "mashReverse";
        // The state set here matches mashFirstStep except for the order name; the filter below is
        // the mirror of the forward one.
        am.orderParts.Add(itemName);
        // Deactivate everything that cannot be mashed
        deactivateNotMashIngredients();
        // Deactivate the main menu
        am.makeMenuRayPassthrough();
    }
}
