/*
 * Plays the robot's start-action cue and sends a substitute order naming the fixed item
 * "coconutOilJar" to the robot object "abe". It then destroys the affordance menu found under
 * "AffordanceMenuHolder".
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction;

public class SubstituteButton : MonoBehaviour
{
    public string itemName;

    public void robotSubstitute()
    {
        GameObject robot = GameObject.Find("abe");
        robot.GetComponent<RobotAudioController>().startAction();
        robot.GetComponent<RobotOrderListener>().Substitute("coconutOilJar");

        GameObject affButtonsMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu substituteAffordanceMenu = affButtonsMenu.GetComponent<AffordanceMenu>();
        substituteAffordanceMenu.destroyMenu();
    }
}
