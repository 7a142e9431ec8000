/*
 * Sends a wait order to the RobotOrderListener on "abe" with 240 times sec, so 5 becomes 1200,
 * then calls the order menu's backButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitSubmenu : MonoBehaviour
{
    public void robotWait(int sec)
    {
        GameObject abe = GameObject.Find("abe");
        RobotOrderListener listener = abe.GetComponent<RobotOrderListener>();

        listener.Wait(240 * sec);
        GameObject RobotOrderUI = GameObject.Find("RobotOrderUI");
        RobotOrderMenu orderMenu = RobotOrderUI.GetComponent<RobotOrderMenu>();
        orderMenu.backButton();

    }
}
