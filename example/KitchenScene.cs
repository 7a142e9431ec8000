// The host's part, which Unity's scene would hold: the objects the scripts look up, with the components and children
// they read, wired as Unity's inspector would wire them. Art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Oculus.Interaction;
using TMPro;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class KitchenScene
{
    /// <summary>
    /// Every object made through Root, in creation order; Build activates them from here, and the
    /// build steps find the player here with roots.Find while nothing is active yet.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>src/, the project folder the scripts run in.</summary>
    public static string SourceFolder()
    {
        // Walks up from the executable's folder and the nearest ancestor holding src/config.txt
        // wins: from /w/example/bin/Debug it tries /w/example/bin/Debug/src, then
        // /w/example/bin/src, and so on to the filesystem root.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            if (File.Exists(Path.Combine(d.FullName, "src", "config.txt")))
            {
                return Path.Combine(d.FullName, "src");
            }
        }
        throw new DirectoryNotFoundException("src/config.txt not found above " + AppContext.BaseDirectory);
    }

    /// <summary>Builds the scene inactive, wires it, then activates it: Awake and OnEnable run, Start in the first frame.</summary>
    public static void Build()
    {
        // Build can run again: roots is cleared so a second call does not activate the first
        // call's objects again.
        PlayerLoop.Reset();
        roots.Clear();
        // BuildPlayer comes first because BuildKitchenLoader and BuildExtras find PlayerController
        // in roots and read its hands, detectors and QuavovikController; before it, roots.Find
        // gives null and they throw.
        BuildPlayer();
        BuildKitchenLoader();
        BuildLoadingScreen();
        BuildAffordanceMenu();
        BuildOrderMenu();
        BuildExtras();
        foreach (GameObject root in roots)
        {
            // TutorialUI is the one root left inactive; every other root wakes here in the order
            // it was created.
            if (root.name != "TutorialUI")
            {
                root.SetActive(true);
            }
        }
    }

    public static GameObject Hand(string side)
    {
        // Works only after Build has activated the player, as it goes through GameObject.Find; any
        // side other than exactly "left" gives the right hand, so "Left" returns the right one.
        return GameObject.Find("PlayerController").transform.Find("OVRCameraRig/TrackingSpace/" + (side == "left" ? "LeftHand" : "RightHand")).gameObject;
    }

    // ---------- helpers standing for the editor ----------

    static GameObject Root(string name)
    {
        var g = new GameObject(name);
        // Inactive from the start so components added while wiring do not wake before Build's
        // activation loop; children made with Child stay asleep with their root.
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    static GameObject Child(GameObject parent, string path)
    {
        // Walks the path one name at a time, reusing a child of that name or creating it, so
        // Child(abe, "Rig1/IKChest") then Child(abe, "Rig1/IKChest/IKChest_target") leaves a
        // single Rig1 and IKChest; returns the last object.
        GameObject current = parent;
        foreach (string name in path.Split('/'))
        {
            Transform existing = current.transform.Find(name);
            if (existing != null)
            {
                current = existing.gameObject;
                continue;
            }
            var g = new GameObject(name);
            g.transform.SetParent(current.transform, false);
            current = g;
        }
        return current;
    }

    static T Add<T>(GameObject g) where T : Component
    {
        return g.AddComponent<T>();
    }

    /// <summary>Sets a serialized field, private ones included, as the inspector does.</summary>
    static void Set(object component, string field, object value)
    {
        // Looks on the component's runtime type, public or not; a misspelt name makes GetField
        // return null and the call throw NullReferenceException, and private fields declared on a
        // base class are not found with these flags.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>An inspector-wired listener: the component's method, so Instantiate points it at the copy.</summary>
    static void Wire(UnityEvent ev, Component target, string method)
    {
        // The delegate is bound at build time, so a name that is not a parameterless void method
        // of target throws here rather than on click.
        ev.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
    }

    static GameObject Text(GameObject parent, string name, string text = "")
    {
        GameObject g = Child(parent, name);
        Add<TextMeshProUGUI>(g).text = text;
        return g;
    }

    static Button ButtonObject(GameObject parent, string name)
    {
        GameObject g = Child(parent, name);
        // Each button gets a ButtonText label showing its own name, such as "+10".
        Text(g, "ButtonText", name);
        return Add<Button>(g);
    }

    static MeshRenderer Renderer(GameObject g)
    {
        return Add<MeshRenderer>(g);
    }

    /// <summary>The amount picker both menus hold: AmountPicker/AmountDisplay with its text and its -/+ 100, 10, 1 buttons.</summary>
    static AmountPicker AmountPickerObject(GameObject parent)
    {
        // AmountPicker is an empty intermediate; the picker and its buttons live on AmountDisplay.
        GameObject display = Child(parent, "AmountPicker/AmountDisplay");
        AmountPicker picker = Add<AmountPicker>(display);
        picker.currentAmount = 100; // as its Start sets it, so an order given in the frame the picker opens takes 100 too
        Text(display, "AmountText");
        // Six buttons, -100, +100, -10, +10, -1 and +1, each passing its step to decreaseAmount or
        // increaseAmount.
        foreach (int step in new[] { 100, 10, 1 })
        {
            WireArgument(ButtonObject(display, "-" + step), picker, "decreaseAmount", step);
            WireArgument(ButtonObject(display, "+" + step), picker, "increaseAmount", step);
        }
        display.transform.Find("-100").GetComponent<Button>().interactable = false; // at 100, -100 would go below 1
        return picker;
    }

    /// <summary>An inspector-wired listener with an int argument, kept on the button: Instantiate points it at the copy.</summary>
    static void WireArgument(Button button, MonoBehaviour target, string method, int argument)
    {
        IntArgumentCall call = Add<IntArgumentCall>(button.gameObject);
        call.target = target;
        call.method = method;
        call.argument = argument;
        Wire(button.onClick, call, "Call");
    }

    // Stands for the argument the inspector stores with a persistent call
    public class IntArgumentCall : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public int argument;

        /// <summary>
        /// Builds the delegate on each click, so a method that is not a void method taking one int
        /// fails only when pressed; the -10 button, for instance, calls picker.decreaseAmount(10).
        /// </summary>
        public void Call()
        {
            ((Action<int>)Delegate.CreateDelegate(typeof(Action<int>), target, method))(argument);
        }
    }

    // ---------- the player (headset, hands, controllers) ----------

    // Stands for the headset's hand tracking: each frame, before the scripts run, the hand gets its tracked pose back
    public class TrackedHand : MonoBehaviour
    {
        /// <summary>
        /// The local pose the hand is held at; Awake takes it from the pose BuildPlayer set, (0.25,
        /// 1.2, 0.3) for the right hand, and changing these fields is how the hand is moved.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        void Awake()
        {
            position = transform.localPosition;
            rotation = transform.localRotation;
        }

        void Update()
        {
            // Whatever moves the hand's transform directly is undone here on the next frame; only
            // position and rotation last.
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
    }

    static void BuildPlayer()
    {
        // A capsule body with the rig's TrackingSpace holding the head at 1.6 m and both hands.
        GameObject player = Root("PlayerController");
        Add<CapsuleCollider>(player);
        GameObject space = Child(player, "OVRCameraRig/TrackingSpace");
        GameObject head = Child(space, "CenterEyeAnchor");
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        QuavovikController quavovik = Add<QuavovikController>(player);
        // Added disabled; activating the root leaves it disabled.
        quavovik.enabled = false;
        quavovik.head = head;
        // Right first, then left; each hand's name and tag match its side, and the left mirrors
        // the right at x -0.25.
        foreach (string side in new[] { "right", "left" })
        {
            GameObject hand = Child(space, side == "right" ? "RightHand" : "LeftHand");
            hand.tag = side == "right" ? "RightHand" : "LeftHand";
            hand.transform.localPosition = new Vector3(side == "right" ? 0.25f : -0.25f, 1.2f, 0.3f);
            Add<TrackedHand>(hand);
            // A trigger sphere, plus a simGrabDetector given its side and the shared
            // QuavovikController.
            Add<SphereCollider>(hand).isTrigger = true;
            simGrabDetector detector = Add<simGrabDetector>(hand);
            detector.side = side;
            detector.quavovikController = quavovik;
            Add<RayInteractor>(hand);
            GameObject grasp = Child(hand, "GraspPoint");
            if (side == "right")
            {
                quavovik.rightHand = hand;
                quavovik.rightHandGrasp = grasp;
            }
            else
            {
                quavovik.leftHand = hand;
                quavovik.leftHandGrasp = grasp;
            }
        }
    }

    // ---------- the kitchen loader and the robot prefab ----------

    static void BuildKitchenLoader()
    {
        GameObject loaderObject = Root("URDFLoader");
        URDFKitchenLoader loader = Add<URDFKitchenLoader>(loaderObject);
        GameObject player = roots.Find(r => r.name == "PlayerController");
        // Reads what BuildPlayer made: the controller, both hands and their detectors, by the same
        // rig path.
        loader.quavovikController = player.GetComponent<QuavovikController>();
        loader.rightHand = player.transform.Find("OVRCameraRig/TrackingSpace/RightHand").gameObject;
        loader.leftHand = player.transform.Find("OVRCameraRig/TrackingSpace/LeftHand").gameObject;
        loader.rightDetector = loader.rightHand.GetComponent<simGrabDetector>();
        loader.leftDetector = loader.leftHand.GetComponent<simGrabDetector>();
        loader.abeRightHand = Child(loaderObject, "AbeRightHand").transform;
        loader.robotPrefab = RobotPrefab();
        loader.bowlInsideCollider = PlayerLoop.Prefab("bowlInsideCollider", g =>
        {
            Add<BoxCollider>(g).isTrigger = true;
            Add<ContainmentDetector>(g);
        });

        Root("TutorialUI");
    }

    // The robot abe: the parts of its rig and model the scripts walk
    static GameObject RobotPrefab()
    {
        // Holds what the robot scripts fetch by component or path: controllers on the root, the
        // wrist joint chain, the model's renderers, the rig's constraints and targets, a look cone
        // and a view trigger.
        return PlayerLoop.Prefab("Abe", abe =>
        {
            Add<AttributeProvider>(abe);
            Add<Animator>(abe);
            Add<MeshCollider>(abe);
            Add<RobotOrderListener>(abe);
            RobotIKController ik = Add<RobotIKController>(abe);
            RobotAudioController audio = Add<RobotAudioController>(abe);
            audio.robotAudio = Add<AudioSource>(abe);
            // Each clip goes through Set into the RobotAudioController field of the same name, so
            // each name must match a field there.
            foreach (string clip in new[] { "onIt", "substitutionExplanation", "imDone", "alreadyBusy", "happyToHear" })
            {
                Set(audio, clip, new AudioClip { name = clip });
            }
            RobotMoveController move = Add<RobotMoveController>(abe);

            GameObject wrist = Child(abe, "Root/Ribs/Right_Shoulder_Joint_01/Right_Upper_Arm_Joint_01/Right_Forearm_Joint_01/Right_Wrist_Joint_01");
            wrist.transform.localPosition = new Vector3(0.3f, 1.0f, 0.2f);
            move.robotRightHand = wrist.transform;
            GameObject seeker = Child(wrist, "PositionSeeker");
            // One <name>Position child per StudyObjects entry: studyCupPosition and
            // studyBoxPosition.
            foreach (string held in StudyObjects)
            {
                Child(seeker, held + "Position");
            }
            Child(abe, "Root/Ribs/HoldPoint").transform.localPosition = new Vector3(0.3f, 1.1f, 0.4f);

            GameObject model = Child(abe, "Robot");
            Add<SkinnedMeshRenderer>(model);
            Renderer(Child(model, "hat"));
            Renderer(Child(model, "RobotLoadVisualizer2"));

            Add<ChainIKConstraint>(Child(abe, "Rig1/IKRightHand"));
            Child(abe, "Rig1/IKRightHand/IKRightHand_target");
            Child(abe, "Rig1/IKLeftHand/IKLeftHand_target");
            Add<MultiAimConstraint>(Child(abe, "Rig1/IKChest"));
            Child(abe, "Rig1/IKChest/IKChest_target");
            Add<MultiAimConstraint>(Child(abe, "Rig1/IKNeck"));
            Child(abe, "Rig1/IKNeck/IKNeck_target");

            GameObject cone = Child(abe, "Cone");
            cone.transform.localPosition = new Vector3(0, 1.2f, 1.5f);
            ik.cone = cone;

            GameObject view = Child(abe, "RobotView");
            Add<BoxCollider>(view).isTrigger = true;
            move.robotViewEvent = Add<RobotViewEvent>(view);
        });
    }

    // ---------- the loading screen ----------

    static void BuildLoadingScreen()
    {
        GameObject screen = Root("LoadingScreen");
        Add<LoadingScreen>(screen);
        Child(screen, "LoadingIndicator");
        Text(screen, "ErrorMessage", "Could not reach abe-sim. Start it and restart the kitchen.");
        Text(screen, "LoadingText", "Loading the kitchen...");
    }
}
