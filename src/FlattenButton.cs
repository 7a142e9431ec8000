/*
 * Starts a two-part flatten or flattenReverse order and narrows the pickable scene objects. One
 * filter allows tools with canFlatten, the other objects marked flattenable. Each FirstStep method
 * writes the part count and order name to the shared AffordanceMenu and adds this button's
 * itemName as a part. The deactivate methods never touch the menu and are separate entry points.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlattenButton : AffButton
{
    public void deactivateNotFlatteningTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate flattening tools
                if (tp.canFlatten && x.name != itemName)
                {
                    // Flattening tools other than the item itself swap the robot highlight for the
                    // affordance highlight.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    // Objects that fail the test keep their highlight state but lose ray
                    // interaction.
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void deactivateNotFlattenableObjects()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate flattenable objects
                if (tp.flattenable && x.name != itemName)
                {
                    // flattenable is tested alone, so a flattenable object is offered whether or
                    // not it can contain.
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

    public void flattenFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Both flatten variants share the two-part count; currentOrder is what tells them apart.
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "flatten";
        am.orderParts.Add(itemName);
    }

    public void flattenReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "flattenReverse";
        am.orderParts.Add(itemName);
    }
}
