// The host's part: typed commands standing for the headset, the controllers and the keyboard, one word each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one typed command per call: the first word selects the action, the later words are its
/// arguments, and objects are named as Lookup resolves them.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Printed as-is by "help"; each line shows a command word and the arguments that Run reads
    /// from words[1], words[2] and so on.
    /// </summary>
    public const string Help =
        "key <k>                      press a key for the next frame\n" +
        "point <object>               point the right ray at an object and pull the trigger\n" +
        "click <button>               click a button\n" +
        "toggle <toggle>              switch a toggle\n" +
        "touch <a> <b> / leave <a> <b> an object (or the hand right/left, which moves there) touches / leaves another\n" +
        "button <name> <down|up>      a controller button (One, Two, SecondaryThumbstick, SecondaryThumbstickLeft, ...)\n" +
        "trigger <name> <value>       a controller trigger (SecondaryHandTrigger = right grip, PrimaryHandTrigger = left grip)\n" +
        "call <object> <component> <method> [args]   a method that only an inspector event would call\n" +
        "wait <frames>                run frames\n" +
        "show <object>                print an object's state\n" +
        "quit";

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Run(string line)
    {
        // Splitting on single spaces and dropping empty entries lets repeated spaces through, e.g.
        // "click  Start" gives ["click", "Start"]. A name containing a space cannot be passed as
        // one argument.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or whitespace-only line does nothing and keeps the caller's loop going.
        if (words.Length == 0)
        {
            return true;
        }
        // A missing argument surfaces as IndexOutOfRangeException from words[n] and is caught
        // below. So "click" with no name prints an error instead of ending the program.
        try
        {
            switch (words[0])
            {
                // This is the only path that returns false, which tells the caller to stop reading
                // commands.
                case "quit":
                    return false;
                case "help":
                    Console.WriteLine(Help);
                    break;
                case "key":
                    Input.Press(words[1]);
                    break;
                case "point":
                    Point(words[1]);
                    break;
                case "click":
                    // A false result from Click is reported as "not interactable". An unknown name
                    // fails inside Lookup with the ArgumentException caught below.
                    Say(Lookup(words[1]).GetComponent<Button>().Click() ? "clicked " + words[1] : words[1] + " is not interactable");
                    break;
                case "toggle":
                    Toggle toggle = Lookup(words[1]).GetComponent<Toggle>();
                    // isOn is read after Click, so the message gives the state the toggle was
                    // switched to.
                    Say(toggle.Click() ? words[1] + " is " + (toggle.isOn ? "on" : "off") : words[1] + " is not interactable");
                    break;
                case "touch":
                    // Both colliders are resolved before anything moves, so an unknown second name
                    // throws before the hand is repositioned.
                    Collider a = ColliderOf(words[1]), b = ColliderOf(words[2]);
                    if (words[1] == "right" || words[1] == "left")
                    {
                        // a hand that touches an object is where the object is
                        a.transform.position = b.transform.position;
                        // The hand's TrackedHand.position is set to the new local position so that
                        // it agrees with the moved transform.
                        a.GetComponent<KitchenScene.TrackedHand>().position = a.transform.localPosition;
                    }
                    // This only warns. The enter event on the next line is sent whatever
                    // GetIgnoreCollision returns.
                    if (Physics.GetIgnoreCollision(a, b))
                    {
                        Say(words[1] + " and " + words[2] + " ignore each other");
                    }
                    PlayerLoop.TriggerEnter(a, b);
                    break;
                case "leave":
                    // Unlike touch, leave does not move a hand; it only sends the exit event for
                    // the pair.
                    PlayerLoop.TriggerExit(ColliderOf(words[1]), ColliderOf(words[2]));
                    break;
                case "button":
                    // Enum.Parse is case-sensitive here, so an unknown button name throws
                    // ArgumentException, which is caught below. Any second word other than "down"
                    // counts as up: "button One x" releases One.
                    OVRInput.SetButton((OVRInput.Button)Enum.Parse(typeof(OVRInput.Button), words[1]), words[2] == "down");
                    break;
                case "trigger":
                    // The invariant culture makes "0.5" parse the same on every system locale.
                    OVRInput.SetAxis((OVRInput.Axis1D)Enum.Parse(typeof(OVRInput.Axis1D), words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "call":
                    // Every word after the method name is passed on as an argument text, and there
                    // may be none.
                    Call(Lookup(words[1]), words[2], words[3], words.Skip(4).ToArray());
                    break;
                case "wait":
                    // Zero or a negative count runs no frames. Each frame sleeps 1000 / 60 = 16 ms
                    // by integer division, so "wait 60" takes about 0.96 s plus the frame work.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        PlayerLoop.Frame();
                        System.Threading.Thread.Sleep(1000 / 60);
                    }
                    break;
                case "show":
                    Show(Lookup(words[1]));
                    break;
                default:
                    Say("unknown command; try help");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is InvalidOperationException || e is ArgumentException || e is FormatException || e is NullReferenceException
            || e is InvalidCastException || e is TargetInvocationException)
        {
            // For a wrapped exception the inner message is shown. A throw inside a method run by
            // "call" therefore prints that method's own message.
            Say("cannot do that: " + (e.InnerException ?? e).Message);
        }
        return true;
    }

    static void Say(string text)
    {
        Console.WriteLine("> " + text);
    }

    /// <summary>An object by name or path (a/b/c, inactive children included), or a copy named name(Clone).</summary>
    public static GameObject Lookup(string name)
    {
        // Hand names are checked first, so an object that is itself named right or left cannot be
        // reached by that name.
        if (name == "right" || name == "left")
        {
            return KitchenScene.Hand(name);
        }
        // The split allows at most 2 parts: "a/b/c" gives ["a", "b/c"]. Only "a" is searched at
        // the top, and "b/c" is a path below it.
        string[] parts = name.Split('/', 2);
        // The fallback matches copies named with "(Clone)" appended, e.g. "menu" also finds
        // "menu(Clone)". When several exist, the first in the scan wins.
        GameObject found = GameObject.Find(parts[0]) ?? UnityEngine.Object.FindObjectsOfType<Transform>()
            .Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[0] + "(Clone)");
        if (found != null && parts.Length > 1)
        {
            // When no child has the exact path, Labelled tries to match the last segment against
            // the text the children show.
            Transform child = found.transform.Find(parts[1]) ?? Labelled(found.transform, parts[1]);
            // A failed child lookup clears found, so the single throw below covers both an unknown
            // root and an unknown child.
            found = child != null ? child.gameObject : null;
        }
        if (found == null)
        {
            // Run catches ArgumentException, so an unknown name prints "cannot do that: no object
            // x".
            throw new ArgumentException("no object " + name);
        }
        return found;
    }

    // A copy that keeps its prefab's name (the buttons a submenu lists), by the text it shows: a/b/<text>
    static Transform Labelled(Transform root, string path)
    {
        // The last segment is the label text. "Content/Fetch tomato" gives parent path "Content"
        // and text "Fetch tomato". With no slash, the root itself is the parent.
        int slash = path.LastIndexOf('/');
        Transform parent = slash < 0 ? root : root.Find(path.Substring(0, slash));
        // Only direct children of the parent are compared. The result is null when the parent path
        // does not exist or no child shows the text.
        return parent == null ? null : parent.Cast<Transform>().FirstOrDefault(c => TextOf(c) == path.Substring(slash + 1));
    }

    static string TextOf(Transform t)
    {
        // Inactive components and the object's own component are included. The first one found is
        // used, and the result is null when there is no TextMeshProUGUI at all.
        return t.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).FirstOrDefault()?.text;
    }

    static void Point(string name)
    {
        // Only an enabled RayInteractable counts; if there are several, the first enabled one is
        // used.
        RayInteractable interactable = Lookup(name).GetComponents<RayInteractable>().FirstOrDefault(r => r.enabled);
        // Pointing always uses the right hand's ray.
        RayInteractor ray = KitchenScene.Hand("right").GetComponent<RayInteractor>();
        if (interactable == null)
        {
            Say(name + " cannot be pointed at");
        }
        else if (!ray.Click(interactable))
        {
            Say("the ray is off");
        }
    }

    static Collider ColliderOf(string name)
    {
        GameObject g = Lookup(name);
        // The order of preference is a collider on the object itself, then the first MeshCollider
        // in it or its descendants, then any collider in its children.
        return g.GetComponent<Collider>() ?? g.GetComponentsInChildren<MeshCollider>().FirstOrDefault() ?? g.GetComponentInChildren<Collider>();
    }

    static void Call(GameObject target, string componentName, string method, string[] args)
    {
        // Matching is by short type name. First throws InvalidOperationException when no component
        // matches, and Run reports it.
        Component component = target.GetComponents<Component>().First(c => c.GetType().Name == componentName);
        // The first public method, inherited ones included, with the right name and argument count
        // is taken. Overloads that differ only in parameter types are not told apart.
        MethodInfo info = component.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length);
        // Each argument text is converted to its parameter type, e.g. "3" becomes 3 for an int
        // parameter. Types Convert.ChangeType cannot make from a string, such as enums or Vector3,
        // throw InvalidCastException.
        object[] values = info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        info.Invoke(component, values);
    }

    static void Show(GameObject g)
    {
        // The position and rotation printed are world values, not local ones.
        Say(g.name + (g.activeInHierarchy ? " active" : " inactive") + " tag " + g.tag + " at " + g.transform.position + " rotation " + g.transform.eulerAngles);
        Say("  components: " + string.Join(", ", g.GetComponents<Component>().Select(c => c.GetType().Name)));
        // Each child is listed with its label text in quotes, and with "(inactive)" when its own
        // activeSelf is false.
        Say("  children: " + string.Join(", ", g.transform.Cast<Transform>().Select(t => t.gameObject.name + (TextOf(t) is string text ? " \"" + text + "\"" : "") + (t.gameObject.activeSelf ? "" : " (inactive)"))));
        Say("  parent " + (g.transform.parent != null ? g.transform.parent.gameObject.name : "none") + " scale " + g.transform.localScale);
        foreach (Component c in g.GetComponents<Component>())
        {
            // The order of the checks matters: MeshCollider is tested before Collider, so a mesh
            // collider also reports convex.
            string state = c is CanvasGroup group ? "alpha=" + group.alpha + " interactable=" + group.interactable + " blocksRaycasts=" + group.blocksRaycasts
                : c is MeshCollider mesh ? "isTrigger=" + mesh.isTrigger + " convex=" + mesh.convex
                : c is Collider collider ? "isTrigger=" + collider.isTrigger
                : c is Renderer renderer ? "emission=" + renderer.material.IsKeywordEnabled("_EMISSION") + " color=" + renderer.material.color
                : null;
            if (state != null)
            {
                Say("  " + c.GetType().Name + ": " + state);
            }
        }
        // Only components whose type is in URDFKitchenLoader's assembly are listed here. Only
        // their public instance fields of primitive, string, enum or Vector3 type are printed, as
        // name=value.
        foreach (Component c in g.GetComponents<Component>().Where(c => c.GetType().Assembly == typeof(URDFKitchenLoader).Assembly))
        {
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType.IsEnum || f.FieldType == typeof(Vector3))
                .Select(f => f.Name + "=" + f.GetValue(c));
            Say("  " + c.GetType().Name + ": " + string.Join(" ", fields));
        }
    }
}
