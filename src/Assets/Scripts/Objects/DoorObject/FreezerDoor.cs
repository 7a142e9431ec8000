/*
 * joints.freezer_hinge is a list whose element 0 DoorGrabHandler overwrites with the hinge angle
 * in radians, so the list must not be empty. Here joints and customStateVariables hide
 * KitchenObject's properties of the same names.
 */
using System.Collections.Generic;
using UnityEngine;


//Defines the freezer door object based on its JSON format.

public class FreezerDoor : KitchenObject
{
    public CustomStateVariables customStateVariables { get; set; }
    public List<object> args { get; set; }
    public Kwargs kwargs { get; set; }
    public Joints joints { get; set; }

    public class CustomStateVariables
    {
        public Freezer_Door freezer_door { get; set; }
        public string type { get; set; }
    }

    public class Freezer_Door
    {
        public bool pullable { get; set; }
    }

    public class Kwargs
    {
    }

    public class Joints
    {
        public List<double> freezer_hinge { get; set; }
    }
}
