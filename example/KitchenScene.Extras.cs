// The host's part: the study's scene objects, recipe display, teleport points, scene loader, parser logger,
// ingredient containers and collider set-up, wired as Unity's inspector would.
using UnityEngine;

public static partial class KitchenScene
{
    // The study's scene objects that abe can grab with the controller (each has a <name>Position in abe's hand)
    public static readonly string[] StudyObjects = { "studyCup", "studyBox" };

    static void BuildExtras()
    {
    }
}
