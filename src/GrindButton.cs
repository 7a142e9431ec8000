/*
 * Starts a two-part grind order and uses the chosen item's TagProvider flags to narrow the scene
 * to matching partners right away. The forward step checks grindable before canGrind, while the
 * reverse step checks canGrind first. An item with both flags therefore gets grinding tools in one
 * direction and grindable containers in the other. Either branch also disables ray interaction on
 * the menu's CanvasWrapper, and both steps close the NewUIManager UI whether or not a branch ran.
 */
using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;

public class GrindButton : AffButton
{

    public void deactivateNotGrindingTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate grinders
                if (tp.canGrind && x.name != itemName)
                {
                    // Grinders other than the item itself get the affordance highlight; the robot
                    // highlighter is disabled if present.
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

    public void deactivateNotGrindableContainer()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate grindable containers
                if (tp.grindable && tp.canContain && x.name != itemName)
                {
                    // A match needs both grindable and canContain, so a grindable object that
                    // cannot contain gets no highlight.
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

    public void grindFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "grind";
        // itemName must name an active scene object with a TagProvider, because the checks below
        // look it up with GameObject.Find.
        am.orderParts.Add(itemName);

        // If the selected affordance is grindable, search for grinding tools exclusively
        if (GameObject.Find(itemName).GetComponent<TagProvider>().grindable == true)
        {
            // A grindable item is paired with grinding tools.
            deactivateNotGrindingTools();
            // Deactivate the UI
            GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<RayInteractable>().enabled = false;
        }
        else if (GameObject.Find(itemName).GetComponent<TagProvider>().canGrind == true)
        {
            // Otherwise, if the affordance is a grinding tool, search for "grindables" exclusively
            deactivateNotGrindableContainer();
            // Deactivate the UI
            GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<RayInteractable>().enabled = false;
        }
        // Runs on every call, so an item with neither flag is still added as a part and the UI
        // still closes, with no objects filtered.
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().CloseUI();

    }

    public void grindReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "grindReverse";
        am.orderParts.Add(itemName);

        // If the selected affordance is a grinding tool, search for "grindables" exclusively
        if (GameObject.Find(itemName).GetComponent<TagProvider>().canGrind == true)
        {
            // canGrind is checked before grindable here, the opposite of grindFirstStep.
            deactivateNotGrindableContainer();
            // Deactivate the UI
            GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<RayInteractable>().enabled = false;
        }
        else if (GameObject.Find(itemName).GetComponent<TagProvider>().grindable == true)
        {
            // Otherwise, if the affordance is grindable, search for grinding tools exclusively
            deactivateNotGrindingTools();
            // Deactivate the UI
            GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<RayInteractable>().enabled = false;
        }
        // As in grindFirstStep, this runs even when neither flag is set.
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().CloseUI();

    }
}
