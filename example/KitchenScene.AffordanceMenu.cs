// The host's part: the affordance menu, the new affordance UI and their button prefabs, wired as Unity's inspector would.
using UnityEngine;

public static partial class KitchenScene
{
    static void BuildAffordanceMenu()
    {
    }
}
