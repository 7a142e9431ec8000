/// <summary>
/// Handle string per door: freezer, fridge and generic door.
/// </summary>
public class Handle
{
    public string fridge_door { get; set; }
    public string freezer_door { get; set; }
    public string door { get; set; }
}
