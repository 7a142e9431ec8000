/*
 * Turns ray interaction back on for the scene object named "floor", so the floor can again be
 * pointed at for robot movement. If no such object exists, it only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction;
using TMPro;

public class MoveButton : AffButton
{
    public void toggleFloorControl() {
        GameObject floor = GameObject.Find("floor");
        if (floor == null) {
            Debug.Log("Floor cant be used for raycaster robot control because it does not exist");
        }
        else {
            Debug.Log("Floor found");
            floor.GetComponent<RayInteractable>().enabled = true;
        }
    }
}
