/*
 * Door opening and closing parameters: a list of link names plus one object per parameter, each
 * with values for freezer_door, fridge_door and door.
 */
using System.Collections.Generic;
using UnityEngine;


public class Clopening
{
    public List<string> clopenableLinks { get; set; }
    public Radius radius { get; set; }
    public OpeningAngle openingAngle { get; set; }
    public ClosingAngle closingAngle { get; set; }
    public OpenMin openMin { get; set; }
    public OpenMax openMax { get; set; }
    public ClosedMin closedMin { get; set; }
    public ClosedMax closedMax { get; set; }
    public Handle handle { get; set; }
}
