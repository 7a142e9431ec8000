/*
 * Starts a three-part bake order on the shared AffordanceMenu and controls which scene objects can
 * be picked next. Each FirstStep method records the order name and part count, then adds this
 * button's itemName as a part. Each deactivate method walks every object tagged simObject; among
 * those with a TagProvider, it highlights the ones that fit its filter and disables ray
 * interaction on the rest, including the button's own item. Objects without a TagProvider are left
 * as they are, and matching objects keep whatever RayInteractable state they already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class BakeButton : AffButton
{
    public void bakeContainerFirstStep()
    {
        // The menu is found by path on each call, so an active AffordanceMenuHolder with a child
        // named AffordanceMenu must exist when this runs.
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // All three bake variants declare the same three-part count and differ only in the order
        // name written below.
        am.partsNeededForCurrentOrder = 3;
        am.currentOrder = "bakeContainer";
        am.orderParts.Add(itemName);
    }

    public void bakeOvenFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 3;
        am.currentOrder = "bakeOven";
        am.orderParts.Add(itemName);
    }

    public void bakeTargetFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 3;
        am.currentOrder = "bakeTarget";
        am.orderParts.Add(itemName);
    }

    public void deactivateNotContainerNotOven()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate bakeable containers (not ovens)
                if (tp.canContain && tp.graspable && tp.canBake && x.name != itemName)
                {
                    // Reached for graspable containers that can bake, other than the item itself;
                    // the robot highlighter is turned off, if present, before the affordance
                    // highlight is switched on.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    // Every other object with a TagProvider, including the one named by itemName,
                    // loses ray interaction here.
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void deactivateNotTargetNotOven()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate bake targets (not ovens)
                if ((tp.canContain && !tp.graspable) || tp.canBake)
                {
                    // The outer test matches non-graspable containers or anything with canBake;
                    // the item itself passes it but fails this check and falls through to the ray
                    // disable below.
                    if (x.name != itemName)
                    {
                        RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                        if (hltr != null) hltr.enabled = false;
                        x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                        // continue stops highlighted objects from reaching the shared ray-disable
                        // step below.
                        continue;
                    }
                }

                // Reached by every non-matching object and by the item itself, for example an
                // object with canBake whose name equals itemName.
                Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                if (ri != null) ri.enabled = false;
            }
        }
    }

    public void deactivateNotTargetNotContainer()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate bake targets and bakeable containers
                if (((tp.canContain && !tp.graspable) || (tp.canContain && tp.graspable && tp.canBake)) && x.name != itemName)
                {
                    // The test reduces to canContain && (!graspable || canBake), so a container
                    // with graspable true and canBake false goes to the else branch.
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
}
