/*
 * Sends orders to abe-sim through key presses and direct RobotOrderListener calls. Each test
 * checks the request body that kitchen.Received records and the scene's reaction: the pie on a
 * baked tray swaps its child model, and abe turns to the user and plays an explanation after a
 * substitution. When a reply lacks a response field, the invalid-JSON message is logged.
 */
using UnityEngine;
using Xunit;

// Keyboard orders reach abe-sim and their answers are handled
public class OrderTests
{
    [Fact]
    public void KeysSendTheirOrdersToAbeSim()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("key e");
            kitchen.Received("to-transfer", "\"containerWithInputIngredients\":\"mediumBowl2\"", "\"targetContainer\":\"mediumBowl3\"");
            kitchen.Run("key m");
            kitchen.Received("to-cut", "\"object\":\"broccoli1\"", "\"cuttingTool\":\"knife\"");
            kitchen.Run("key 0");
            kitchen.Received("to-wash", "\"thingToWash\":\"broccoli1\"", "\"sink\":\"sink\"");
            PlayerLoop.RunFrames(30);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void BakedThingSwapsItsChildModel()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject tray = Kitchen.Find("bakingTray1");
            GameObject pie = new GameObject("pie");
            pie.transform.SetParent(tray.transform);
            new GameObject("rawPie").transform.SetParent(pie.transform);
            // The pie is built by hand. TransformToBaked is expected to replace the child named by
            // nameUnbakedModel with a clone of bakedModel, which Unity names bakedPie(Clone).
            TransformToBaked baking = pie.AddComponent<TransformToBaked>();
            baking.nameUnbakedModel = "rawPie";
            baking.bakedModel = PlayerLoop.Prefab("bakedPie", g => { });

            Kitchen.Find("abe").GetComponent<RobotOrderListener>().Bake("bakingTray1", "oven", "counterTop");
            kitchen.Received("to-bake", "\"thingToBake\":\"bakingTray1\"");
            Assert.True(PlayerLoop.RunUntil(() => pie.transform.Find("bakedPie(Clone)") != null && pie.transform.Find("rawPie") == null, 3000));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void SubstituteMakesAbeLookAtTheUserAndExplain()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject abe = Kitchen.Find("abe");
            abe.GetComponent<RobotOrderListener>().Substitute("butterBag");
            kitchen.Received("to-fetch", "butterBag");
            Assert.True(PlayerLoop.RunUntil(() => abe.GetComponent<RobotIKController>().lookAtUser, 3000));
            Assert.Equal("substitutionExplanation", abe.GetComponent<AudioSource>().lastPlayed.name);
            // once abe has done fetching, it turns to face the user
            while (Newtonsoft.Json.Linq.JObject.Parse(Kitchen.Sim("to-get-state-updates", "{}"))["response"]["abeActions"].HasValues)
            {
            }
            abe.GetComponent<RobotOrderListener>().LookAtPlayer();
            kitchen.Received("to-go-to-pose", "\"yaw\"");
            Transform player = Kitchen.Find("PlayerController").transform;
            // The angle is taken in the horizontal plane. The y of the vector to the player is
            // zeroed, so abe only has to face the player's direction to within one degree.
            Assert.True(PlayerLoop.RunUntil(() => Vector3.Angle(abe.transform.forward, Vector3.Scale(player.position - abe.transform.position, new Vector3(1, 0, 1))) < 1, 3000));
            abe.GetComponent<RobotOrderListener>().Location();
            kitchen.Received("to-get-location");
        }
    }

    [Fact]
    public void AnswerWithoutResponseTakesTheInvalidJsonBranch()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // The sim is stopped so the stub server below answers instead. Its to-cut reply
            // carries an error but no response key, and every other path gets an empty object.
            kitchen.StopSim();
            using (Kitchen.Serve(context => context.Request.Url.AbsolutePath.EndsWith("to-cut") ? "{\"error\": \"no such tool\"}" : "{}"))
            {
                kitchen.Run("key m");
                Assert.True(PlayerLoop.RunUntil(() => kitchen.Output.Contains("Invalid JSON structure: {\"error\": \"no such tool\"}"), 3000));
            }
        }
    }
}
