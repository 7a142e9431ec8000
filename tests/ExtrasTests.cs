/*
 * Checks smaller scene scripts one at a time by running frames and commands through Kitchen:
 * RecipeDisplay's steps and visibility, teleport point highlighting, loadScenes, ParserLogger's
 * JSON output, ingredients dropping from tilted containers, collider setup, and the study robot
 * pickup.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
    static string Step()
    {
        // The recipe step text currently shown.
        return Kitchen.Find("RecipeUI/RecipeStep").GetComponent<TextMeshProUGUI>().text;
    }

    static int Count(string name)
    {
        // Counts objects by exact name; FindObjectsOfType returns only active objects.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    }

    [Fact]
    public void RecipeWalksTheStepsAndTogglesItsVisibility()
    {
        using (var kitchen = new Kitchen())
        {
            // These tests do not call Load; one frame is enough for the recipe UI to start.
            kitchen.Run("wait 1", "click Next");
            Assert.Equal("Mix the flour and the sugar.", Step());
            kitchen.Run("click Previous");
            Assert.Equal("Preheat the oven to 180 degrees.", Step());

            CanvasGroup group = Kitchen.Find("RecipeUI").GetComponent<CanvasGroup>();
            // While hidden, the group's alpha is 0 and it takes no input, so the Next click leaves
            // the first step showing.
            kitchen.Run("call RecipeUI RecipeDisplay toggleVisibility", "click Next");
            Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));
            Assert.Equal("Preheat the oven to 180 degrees.", Step());
            kitchen.Run("call RecipeUI RecipeDisplay toggleVisibility");
            Assert.Equal((1f, true, true), (group.alpha, group.interactable, group.blocksRaycasts));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void RecipeHidesNextAtTheLastStepAndPreviousAtTheFirst()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Run("wait 1");
            GameObject next = Kitchen.Find("RecipeUI/Next");
            GameObject previous = Kitchen.Find("RecipeUI/Previous");
            // Previous is hidden at the first step.
            Assert.False(previous.activeSelf);
            // Three Next clicks from the first step reach the fourth and last step, where Next
            // hides.
            kitchen.Run("click Next", "click Next", "click Next");
            Assert.Equal("Bake for 15 minutes.", Step());
            Assert.False(next.activeSelf);
            // Calling nextStep directly at the last step must not move past it, and calling
            // previousStep directly at the first step must not move before it.
            kitchen.Run("call RecipeUI RecipeDisplay nextStep");
            Assert.Equal("Bake for 15 minutes.", Step());
            kitchen.Run("click Previous", "click Previous", "click Previous", "call RecipeUI RecipeDisplay previousStep");
            Assert.Equal("Preheat the oven to 180 degrees.", Step());
            Assert.True(next.activeSelf);
            Assert.False(previous.activeSelf);
        }
    }

    [Fact]
    public void TeleportPointsShowFullSizeWhenHighlightedAndShrinkAndFadeWhenNot()
    {
        using (var kitchen = new Kitchen())
        {
            // Highlighting on sets scale 1 and alpha 1 on all three tagged points; highlighting
            // off sets scale 0.6 and alpha 0.2.
            kitchen.Run("wait 1", "call TeleportManager TeleportHighlightManager highlightTeleportPoints true");
            GameObject[] points = GameObject.FindGameObjectsWithTag("TeleportPoint");
            Assert.Equal(3, points.Length);
            Assert.All(points, p => Assert.Equal((1f, 1f), (p.transform.localScale.x, p.GetComponent<Renderer>().material.color.a)));
            kitchen.Run("call TeleportManager TeleportHighlightManager highlightTeleportPoints false");
            Assert.All(points, p => Assert.Equal((0.6f, 0.2f), (p.transform.localScale.x, p.GetComponent<Renderer>().material.color.a)));
        }
    }

    [Fact]
    public void BothKitchenScenesLoad()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Run("wait 1");
            loadScenes loader = Kitchen.Find("SceneLoader").GetComponent<loadScenes>();
            // All three flags must be set one frame after start.
            Assert.True(loader.rLoaded && loader.mLoaded && loader.bothLoaded);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void ParserLoggerRecordsAGrabAndKeyPWritesTheEventsAsJson()
    {
        using (var kitchen = new Kitchen())
        {
            string file = Path.Combine(KitchenScene.SourceFolder(), "parserJson.txt");
            // The file is deleted first, so its last line can only come from this run.
            File.Delete(file);
            kitchen.Run("wait 1", "call ParserLogger ParserLogger logEvent studyCup", "key p", "wait 1");
            // The last line must be a JSON array holding exactly one event.
            JObject written = (JObject)JArray.Parse(File.ReadAllLines(file).Last()).Single();
            Assert.Equal("studyCup", (string)written["grabbedItem"]);
            // The logged hand height is compared to three decimals.
            Assert.Equal(Kitchen.Find("right").transform.position.y, (float)written["rightHandPosition"]["y"], 3);
            Assert.True(DateTime.TryParse((string)written["timeStamp"], out _));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void ATiltedContainerDropsItsIngredientBelowItOnceASecond()
    {
        using (var kitchen = new Kitchen())
        {
            PlayerLoop.RunFrames(125);
            // After 125 frames exactly two sugar clones exist below the jar, and none for flour.
            Assert.Equal(2, Count("sugar(Clone)"));
            Assert.True(Kitchen.Find("sugar").transform.position.y < Kitchen.Find("sugarJar").transform.position.y);
            Assert.Equal(0, Count("flour(Clone)"));
        }
    }

    [Fact]
    public void NothingDropsUprightOrTiltedPast140Degrees()
    {
        using (var kitchen = new Kitchen())
        {
            Transform jar = Kitchen.Find("sugarJar").transform;
            foreach (float angle in new[] { 0f, 150f })
            {
                // Each pose is held for 61 frames; neither upright nor 150 degrees may produce a
                // clone.
                jar.rotation = Quaternion.Euler(0, 0, angle);
                PlayerLoop.RunFrames(61);
            }
            Assert.Equal(0, Count("sugar(Clone)"));
        }
    }

    [Fact]
    public void TriggerActivatorAndIgnoreCollisionSetUpTheColliders()
    {
        using (var kitchen = new Kitchen())
        {
            MeshCollider zone = Kitchen.Find("TriggerZone").GetComponent<MeshCollider>();
            // Before the first frame the zone is a plain collider; one frame later it is a convex
            // trigger.
            Assert.False(zone.isTrigger);
            kitchen.Run("wait 1");
            Assert.True(zone.isTrigger && zone.convex);
            Assert.True(Physics.GetIgnoreCollision(Kitchen.Find("PlayerGrabCollider").GetComponent<Collider>(), Kitchen.Find("PlayerController").GetComponent<Collider>()));
        }
    }

    [Fact]
    public void IgnoreCollisionLogsAnErrorWithoutAGrabCollider()
    {
        // withSim false starts no process, so this test depends only on the captured console
        // output.
        using (var kitchen = new Kitchen(withSim: false))
        {
            // A new object with IgnoreCollision and no collider must log the error text rather
            // than throw.
            new GameObject("bareGrab").AddComponent<IgnoreCollision>();
            kitchen.Run("wait 1");
            Assert.Contains("Error: Teleport Collider not found on the GameObject.", kitchen.Output);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void AHandInRangeWithItsGripHeldPicksUpTheStudyRobot()
    {
        using (var kitchen = new Kitchen())
        {
            Transform robot = Kitchen.Find("studyRobot").transform;
            kitchen.Run("wait 1", "touch right studyRobot", "trigger SecondaryHandTrigger 1", "wait 1");
            Assert.Equal("RightHand", robot.parent.name);
            // While held the robot is parented to RightHand at 0.2 scale; releasing the grip
            // unparents it at scale 1.
            Assert.Equal(0.2f, robot.localScale.x, 3);
            kitchen.Run("trigger SecondaryHandTrigger 0", "wait 1");
            Assert.Null(robot.parent);
            Assert.Equal(1f, robot.localScale.x, 3);
        }
    }
}
