// The host's part: the robot order menu and its submenu prefabs, wired as Unity's inspector would.
using UnityEngine;

public static partial class KitchenScene
{
    static void BuildOrderMenu()
    {
    }
}
