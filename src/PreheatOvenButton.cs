/*
 * Asks the RobotOrderListener on abe to preheat the oven named by itemName with a fixed value of
 * 150. It then destroys the affordance menu without building an order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreheatOvenButton : AffButton
{
    public void preheatOven()
    {
        // Just preheat the oven
        GameObject.Find("abe").GetComponent<RobotOrderListener>().PreheatOven(itemName, 150);
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>().destroyMenu();
    }
}
