/// <summary>
/// Opening angle per door as doubles: freezer, fridge and generic door.
/// </summary>
public class OpeningAngle
{
    public double freezer_door { get; set; }
    public double fridge_door { get; set; }
    public double door { get; set; }
}
