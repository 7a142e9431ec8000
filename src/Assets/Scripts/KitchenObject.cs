/*
 * Plain data class for one kitchen object's state: type names, a location string, and position,
 * orientation and velocities as lists of doubles. It also holds named joint values and nested
 * custom state groups. Door types derive from it.
 */
using System.Collections.Generic;
using UnityEngine;


public class KitchenObject
{
    public string type { get; set; }
    public string simtype { get; set; }
    public string at { get; set; }
    public List<double> position { get; set; }
    public List<double> orientation { get; set; }
    public string filename { get; set; }
    public bool immobile { get; set; }
    public List<double> linearVelocity { get; set; }
    public List<double> angularVelocity { get; set; }
    /// <summary>
    /// The door subclasses redeclare joints and customStateVariables, which hides these properties.
    /// A KitchenObject reference sees the versions here, while a reference of the subclass type
    /// sees the subclass's. DoorGrabHandler casts to the door type before writing hinge values.
    /// </summary>
    public Dictionary<string, double> joints { get; set; }
    public Fn fn { get; set; }
    public CustomStateVariables customStateVariables { get; set; }

    /// <summary>
    /// One optional group per kind of state; a group left unset stays null. Several groups hold
    /// only an int hp, and the rest are empty.
    /// </summary>
    public class CustomStateVariables
    {
        public Seeding seeding { get; set; }
        public Absorbing absorbing { get; set; }
        public Consuming consuming { get; set; }
        public Slicing slicing { get; set; }
        public Mixing mixing { get; set; }
        public Pouring pouring { get; set; }
        public Wiping wiping { get; set; }
        public Baking baking { get; set; }
        public Clopening clopening { get; set; }
        public Temperature temperature { get; set; }
        public Peeling peeling { get; set; }
        public Cutting cutting { get; set; }

        public class Seeding
        {
            public int hp { get; set; }
        }

        public class Absorbing
        {
        }

        public class Consuming
        {
            public Accumulator accumulator { get; set; }
            public class Accumulator
            {
            }
        }

        public class Slicing
        {
            public int hp { get; set; }
        }

        public class Baking
        {
            public int hp { get; set; }
        }

        public class Mixing
        {
            public int hp { get; set; }
        }

        public class Pouring
        {
            public HP hp { get; set; }
            public class HP
            {
            }
        }

        public class Spreading
        {

        }

        public class Wiping
        {
        }

        public class Cutting
        {
            public int hp { get; set; }
        }

        public class Peeling
        {
            public int hp { get; set; }
        }

        public class Clopening
        {
        }

        public class Temperature
        {
        }


    }
}
