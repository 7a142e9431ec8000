/// <summary>
/// Closing angle per door; the freezer and fridge values are integers.
/// </summary>
public class ClosingAngle
{
    public int freezer_door { get; set; }
    public int fridge_door { get; set; }
    public double door { get; set; }
}
