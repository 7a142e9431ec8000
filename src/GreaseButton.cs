/*
 * Sets up a two-part grease or greaseReverse order on the shared AffordanceMenu and limits
 * selection to grease sources or containers. A grease source needs the pourable flag and must also
 * pass a name test, while a container only needs canContain. Every other tagged object with a
 * TagProvider has its ray interaction disabled, and so does the button's own item.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreaseButton : AffButton
{
    public void deactivateNotGreaseTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate grease sources
                if (tp.pourable && x.name != itemName && (x.name.Contains("butter") || x.name.Contains("oil"))) // Hard coding GREASE SOURCES HERE
                {
                    // The name test uses string.Contains, which is ordinal and case-sensitive: a
                    // pourable object named "olive oil" matches, but one named "Butter" does not.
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

    public void deactivateNotGreaseContainer()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate "greasable objects"
                if (tp.canContain && x.name != itemName)
                {
                    // Any container other than the item qualifies, graspable or not.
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

    public void greaseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Grease and its reverse share a two-part count and differ only in the order name.
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "grease";
        am.orderParts.Add(itemName);
    }

    public void greaseReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "greaseReverse";
        am.orderParts.Add(itemName);
    }
}
