/*
 * Sets up a two-part melt or meltReverse order and limits selection to graspable containers or
 * objects that can bake. The FirstStep methods only write to the shared AffordanceMenu. The
 * deactivate methods are separate entry points: they scan simObject-tagged objects, highlight
 * those that match and disable ray interaction on the rest, including this button's item.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeltButton : AffButton
{
    public void deactivateNotMeltContainers()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate graspable containers
                if (tp.canContain && tp.graspable && x.name != itemName)
                {
                    // Graspable containers other than the item itself get the affordance
                    // highlight.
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

    public void deactivateNotMeltTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate melting tools
                if (tp.canBake && x.name != itemName)
                {
                    // Melting tools are chosen by canBake, the same flag that BakeButton's filters
                    // test.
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

    public void meltFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Melt and meltReverse share this two-part count and differ only in the order name.
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "melt";
        am.orderParts.Add(itemName);
    }

    public void meltReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "meltReverse";
        am.orderParts.Add(itemName);
    }
}
