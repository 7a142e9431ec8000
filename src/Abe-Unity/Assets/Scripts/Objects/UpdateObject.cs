/*
 * Property bag for one object's update: an anchor string, position and orientation number lists,
 * file and mesh names, and joint names.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpdateObject
{
    public string at { get; set; }
    public List<double> position { get; set; }
    public List<double> orientation { get; set; }
    public string filename { get; set; }
    public string mesh { get; set; }
    public Fn fn { get; set; }
    public List<string> joints { get; set; }
}
