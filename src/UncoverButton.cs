/*
 * Builds a one-part uncover order from itemName, completes it at once, then destroys the
 * affordance menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UncoverButton : AffButton
{
    public void uncoverFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        am.partsNeededForCurrentOrder = 1;
        am.currentOrder = "uncover";
        am.orderParts.Add(itemName);
        // The order is completed right after its single part is added and before the menu is
        // destroyed below.
        am.completeCurrentOrder();

        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>().destroyMenu();
    }
}
