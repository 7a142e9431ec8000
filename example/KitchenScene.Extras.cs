// The host's part: the study's scene objects, recipe display, teleport points, scene loader, parser logger,
// ingredient containers and collider set-up, wired as Unity's inspector would.
using System.Collections.Generic;
using UnityEngine;

public static partial class KitchenScene
{
    // The study's scene objects that abe can grab with the controller (each has a <name>Position in abe's hand)
    public static readonly string[] StudyObjects = { "studyCup", "studyBox" };

    static void BuildExtras()
    {
        GameObject player = roots.Find(r => r.name == "PlayerController");
        GameObject rightHand = player.transform.Find("OVRCameraRig/TrackingSpace/RightHand").gameObject;
        GameObject leftHand = player.transform.Find("OVRCameraRig/TrackingSpace/LeftHand").gameObject;
        BuildStudyObjects(rightHand, leftHand);
        BuildRecipeDisplay();
        BuildTeleportPoints();

        GameObject sceneLoader = Root("SceneLoader");
        Add<loadScenes>(sceneLoader);
        Add<SceneLoadDetector>(sceneLoader);

        ParserLogger logger = Add<ParserLogger>(Root("ParserLogger"));
        logger.player = player;
        logger.rightHand = rightHand;
        logger.leftHand = leftHand;

        // Ingredient containers: the sugar jar is tilted over (120 degrees about z), the flour jar stands upright
        foreach ((string ingredient, float tilt, float z) in new[] { ("sugar", 120f, -1.0f), ("flour", 0f, -0.5f) })
        {
            GameObject jar = Root(ingredient + "Jar");
            jar.transform.position = new Vector3(1.0f, 1.0f, z);
            jar.transform.rotation = Quaternion.Euler(0, 0, tilt);
            Ingredients pourer = Add<Ingredients>(jar);
            pourer.ingedient = PlayerLoop.Prefab(ingredient, g => { });
            Set(pourer, "offset", new Vector3(0, -0.2f, 0));
        }

        GameObject zone = Root("TriggerZone");
        Add<MeshCollider>(zone);
        Add<TriggerActivator>(zone);
        GameObject grab = Root("PlayerGrabCollider");
        Add<BoxCollider>(grab);
        Add<IgnoreCollision>(grab);
    }

    // Objects abe can see (its view collider touches them) and grab: a collider, a robotGrabPoint, a highlighter;
    // placed in front of abe's right hand at abe-sim's pose; and the study robot a hand can pick up.
    static void BuildStudyObjects(GameObject rightHand, GameObject leftHand)
    {
        for (int i = 0; i < StudyObjects.Length; i++)
        {
            GameObject item = Root(StudyObjects[i]);
            item.transform.position = new Vector3(0.3f - 0.4f * i, 1.0f, 1.2f);
            Add<BoxCollider>(item);
            Child(item, "robotGrabPoint");
            Set(Add<RobotHighlighter>(item), "renderers", new List<Renderer> { Renderer(item) });
        }

        GameObject robot = Child(Root("Static Robots"), "studyRobot");
        robot.transform.position = new Vector3(0.5f, 1.0f, 0.5f);
        Add<BoxCollider>(robot).isTrigger = true;
        StudyRobotGrabDetector detector = Add<StudyRobotGrabDetector>(robot);
        detector.rightHand = rightHand;
        detector.leftHand = leftHand;
    }

    static void BuildRecipeDisplay()
    {
        GameObject ui = Root("RecipeUI");
        Add<CanvasGroup>(ui);
        RecipeDisplay display = Add<RecipeDisplay>(ui);
        display.recipeSteps.AddRange(new[] { "Preheat the oven to 180 degrees.", "Mix the flour and the sugar.", "Add the butter and knead.", "Bake for 15 minutes." });
        Text(ui, "RecipeStep");
        Wire(ButtonObject(ui, "Next").onClick, display, "nextStep");
        Wire(ButtonObject(ui, "Previous").onClick, display, "previousStep");
    }

    static void BuildTeleportPoints()
    {
        Add<TeleportHighlightManager>(Root("TeleportManager"));
        for (int i = 1; i <= 3; i++)
        {
            GameObject point = Root("TeleportPoint" + i);
            point.tag = "TeleportPoint";
            point.transform.position = new Vector3(-2f + i, 0, -2f);
            Renderer(point);
            Add<TeleportPointHighlight>(point);
        }
    }
}
