/*
 * Prepares a two-part beat or beatReverse order and narrows the scene objects that can be
 * selected. The two FirstStep methods write the part count, the order name and this button's
 * itemName into the shared AffordanceMenu, and differ only in the order name. The two deactivate
 * methods scan simObject-tagged objects and highlight either mixers or graspable containers. They
 * disable ray interaction on every other object that has a TagProvider.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeatButton : AffButton
{
    public void deactivateNotBeatTools()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate beatable objects
                if (tp.canMix && x.name != itemName)
                {
                    // Objects with canMix set, other than the item itself, get the affordance
                    // highlight in place of the robot highlight.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    // Non-matching objects and the item itself lose ray interaction; nothing in
                    // this class turns it back on.
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void deactivateNotBeatContainer()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate beatable containers
                if (tp.canContain && tp.graspable && x.name != itemName)
                {
                    // Only canContain and graspable are tested, so any graspable container
                    // qualifies regardless of its other flags.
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

    public void beatFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // The reverse variant uses the same count, so currentOrder alone tells the two apart.
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "beat";
        am.orderParts.Add(itemName);
    }

    public void beatReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "beatReverse";
        am.orderParts.Add(itemName);
    }
}
