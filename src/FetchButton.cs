/*
 * Sends a fetch request for itemName to the RobotOrderListener on the object named abe, then tears
 * down the affordance menu.
 */
using UnityEngine;
using UnityEngine.UI;


public class FetchButton : MonoBehaviour
{
    public string itemName;

    public void robotFetch()
    {
        GameObject.Find("abe").GetComponent<RobotOrderListener>().Fetch(itemName);
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>().destroyMenu();
    }
}
