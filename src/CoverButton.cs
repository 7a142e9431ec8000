/*
 * Starts a two-part cover or coverReverse order on the shared AffordanceMenu and restricts which
 * scene objects can be picked. The two deactivate methods mirror each other: one highlights
 * objects with canCover, the other objects marked coverable. Both disable ray interaction on every
 * other tagged object that has a TagProvider, including the button's own item.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverButton : AffButton
{
    public void deactivateNotCovers()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate covers
                if (tp.canCover && x.name != itemName)
                {
                    // A match needs canCover set and a name different from itemName, so the chosen
                    // item is never offered as its own partner.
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

    public void deactivateNotCoverables()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate coverables
                if (tp.coverable && x.name != itemName)
                {
                    // Matches on coverable rather than canCover, the mirror of
                    // deactivateNotCovers.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    // The item itself also lands here, so its ray interaction is turned off too.
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void coverFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // Cover and coverReverse both expect two parts and differ only in the order name.
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "cover";
        am.orderParts.Add(itemName);
    }

    public void coverReverseFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 2;
        am.currentOrder = "coverReverse";
        am.orderParts.Add(itemName);
    }
}
