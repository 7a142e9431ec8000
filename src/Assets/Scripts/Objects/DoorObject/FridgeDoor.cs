/*
 * joints.fridge_hinge is a list whose element 0 DoorGrabHandler overwrites with the hinge angle in
 * radians, so the list must not be empty. Here joints and customStateVariables hide
 * KitchenObject's properties of the same names.
 */
using System.Collections.Generic;
using UnityEngine;


//Defines the fridge door object based on its JSON format.

public class FridgeDoor : KitchenObject
{
    public CustomStateVariables customStateVariables { get; set; }
    public List<object> args { get; set; }
    public Kwargs kwargs { get; set; }
    public Joints joints { get; set; }

    public class CustomStateVariables
    {
        public Fridge_Door fridge_door { get; set; }
        public string type { get; set; }
    }

    public class Fridge_Door
    {
        public bool pullable { get; set; }
    }

    public class Kwargs
    {
    }

    public class Joints
    {
        public List<double> fridge_hinge { get; set; }
    }
}
