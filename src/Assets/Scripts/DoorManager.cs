/*
 * Holder for three doors (door, freezer door, fridge door). Each has an object reference, a status
 * string, and open and closed min/max values as doubles. The class has no logic of its own.
 */
using UnityEngine;

public class DoorManager : MonoBehaviour
{

    public GameObject door;
    public string doorStatus;
    
    public double doorOpenMin;
    public double doorOpenMax;
    public double doorCloseMin;
    public double doorCloseMax;

    public GameObject freezerDoor;
    public string freezerDoorStatus;
    public double freezerDoorOpenMin;
    public double freezerDoorOpenMax;
    public double freezerDoorCloseMin;
    public double freezerDoorCloseMax;

    public GameObject fridgeDoor;
    public string fridgeDoorStatus;
    public double fridgeDoorOpenMin;
    public double fridgeDoorOpenMax;
    public double fridgeDoorCloseMin;
    public double fridgeDoorCloseMax;
}
