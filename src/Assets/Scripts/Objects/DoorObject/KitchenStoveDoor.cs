/*
 * joints.kitchenstove_hinge is a list whose element 0 DoorGrabHandler overwrites with an angle
 * derived from the X rotation, so the list must not be empty. Here joints and customStateVariables
 * hide KitchenObject's properties of the same names.
 */
using System.Collections.Generic;
using UnityEngine;


// Defines the kitchen stove door object based on its JSON format.

public class KitchenStoveDoor : KitchenObject
{
    public CustomStateVariables customStateVariables { get; set; }
    public List<object> args { get; set; }
    public Kwargs kwargs { get; set; }
    public Joints joints { get; set; }

    public class CustomStateVariables
    {
        public Kitchenstove_Door kitchenstove_door { get; set; }
        public string type { get; set; }
    }

    public class Kitchenstove_Door
    {
        public bool pullable { get; set; }
    }

    public class Kwargs
    {
    }

    public class Joints
    {
        public List<double> kitchenstove_hinge { get; set; }
    }
}
