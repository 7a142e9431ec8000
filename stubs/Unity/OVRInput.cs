// Stand-in of Meta's OVRInput (the Quest controllers): answers the controller state the host set. Not the real SDK.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers from controller state the host sets: presses and releases recorded by SetButton show in
/// GetDown and GetUp until EndFrame clears them. Every query ignores its controller argument,
/// unlike the SDK, which reads each controller separately, and angular velocity is always zero.
/// </summary>
public static class OVRInput
{
    public enum Controller { None, LTouch, RTouch, Touch, Active }
    public enum Button { One, Two, Three, Four, PrimaryThumbstick, SecondaryThumbstick, SecondaryThumbstickLeft, SecondaryThumbstickRight, PrimaryIndexTrigger, SecondaryIndexTrigger }
    public enum Axis1D { PrimaryHandTrigger, SecondaryHandTrigger, PrimaryIndexTrigger, SecondaryIndexTrigger }

    static readonly HashSet<Button> held = new HashSet<Button>();
    static readonly HashSet<Button> pressed = new HashSet<Button>();
    static readonly HashSet<Button> released = new HashSet<Button>();
    static readonly Dictionary<Axis1D, float> axes = new Dictionary<Axis1D, float>();
    static readonly Dictionary<Controller, Vector3> velocities = new Dictionary<Controller, Vector3>();

    /// <summary>Host: holds or lets go of a button; the press or release shows in the next frame.</summary>
    public static void SetButton(Button button, bool down)
    {
        if (down && held.Add(button)) pressed.Add(button);
        if (!down && held.Remove(button)) released.Add(button);
    }

    /// <summary>Host: sets a trigger (0 to 1).</summary>
    public static void SetAxis(Axis1D axis, float value) { axes[axis] = value; }

    /// <summary>Host: sets a controller's velocity.</summary>
    public static void SetVelocity(Controller controller, Vector3 velocity) { velocities[controller] = velocity; }

    public static bool Get(Button button, Controller controller = Controller.Active) { return held.Contains(button); }
    public static bool GetDown(Button button, Controller controller = Controller.Active) { return pressed.Contains(button); }
    public static bool GetUp(Button button, Controller controller = Controller.Active) { return released.Contains(button); }
    public static float Get(Axis1D axis, Controller controller = Controller.Active) { return axes.TryGetValue(axis, out float v) ? v : 0f; }
    public static Vector3 GetLocalControllerVelocity(Controller controller) { return velocities.TryGetValue(controller, out Vector3 v) ? v : Vector3.zero; }
    public static Vector3 GetLocalControllerAngularVelocity(Controller controller) { return Vector3.zero; }

    internal static void EndFrame() { pressed.Clear(); released.Clear(); }
    internal static void Reset() { held.Clear(); pressed.Clear(); released.Clear(); axes.Clear(); velocities.Clear(); }
}
