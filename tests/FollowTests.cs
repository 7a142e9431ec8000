/*
 * Checks that the scene follows the simulation. Some tests post commands straight to the AbeSim
 * process's HTTP endpoint and wait for poses, joints, added and removed objects and robot actions
 * to show up in Unity. Others stop the process and answer on its port with Kitchen.Serve to feed
 * an update without an orientation and a constants request that fails once. The last test attaches
 * an AffordanceLoader by hand to measure how often it asks for state.
 */
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class FollowTests
{
    [Fact]
    public void KitchenFollowsPosesDoorsAndObjectsOfTheSimulation()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // These commands go straight to the simulation over HTTP, as its own side would send
            // them.
            Kitchen.Sim("to-set-object-pose", "{\"object\": \"mediumBowl3\", \"position\": [0.5, -1.0, 0.9]}");
            Kitchen.Sim("to-set-joint", "{\"object\": \"oven\", \"joint\": \"base_to_door\", \"position\": 1.5}");
            Kitchen.Sim("to-remove-object", "{\"name\": \"apple1\"}");
            Kitchen.Sim("to-add-object", "{\"name\": \"tomato1\", \"object\": {\"type\": \"Tomato\", \"position\": [1.5, 0.2, 0.95], \"filename\": \"./urdf/vegetable.urdf\", \"fn\": {\"graspable\": true, \"cuttable\": true}}}");

            GameObject bowl = Kitchen.Find("mediumBowl3");
            DoorManager oven = Kitchen.Find("oven").GetComponent<DoorManager>();
            // Waits until the scene has built tomato1 with its TagProvider, removed apple1 and
            // opened the oven door.
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("tomato1")?.GetComponent<TagProvider>() != null && GameObject.Find("apple1") == null && oven.doorStatus == "open", 3000));
            // Simulation position [0.5, -1.0, 0.9] maps to Unity (1.0, 0.9, 0.5): x = -y, y = z
            // and z = x.
            Assert.True(Vector3.Distance(new Vector3(1.0f, 0.9f, 0.5f), bowl.transform.position) < 1e-4f);
            // The joint's 1.5 rad is about 85.94 degrees, so the door's z angle is expected at
            // about 274.06.
            Assert.Equal(360 - 1.5f * Mathf.Rad2Deg, oven.door.transform.localRotation.eulerAngles.z, 2);
            Assert.True(GameObject.Find("tomato1").GetComponent<TagProvider>().cuttable);
            kitchen.Received("to-get-object-constants", "tomato1");
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void RobotWalksWhileNavigatingAndReachesForTheObjectItPicks()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject abe = Kitchen.Find("abe");
            URDFKitchenLoader loader = Kitchen.Find("URDFLoader").GetComponent<URDFKitchenLoader>();
            // After the a key the robot must walk, reach currentObject mediumBowl1, and end at NO
            // ACTION with currentObject cleared.
            kitchen.Run("key a");
            Assert.True(PlayerLoop.RunUntil(() => abe.GetComponent<Animator>().GetBool("isWalking"), 3000));
            Assert.True(PlayerLoop.RunUntil(() => loader.currentObject != null && loader.currentObject.name == "mediumBowl1", 3000));
            Assert.True(PlayerLoop.RunUntil(() => loader.robotActions == "NO ACTION", 3000));
            Assert.Null(loader.currentObject);
        }
    }

    [Fact]
    public void AnUpdateWithoutAnOrientationAndAFailedConstantsRequestLeaveTheKitchenFollowing()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // The current state is taken while the process still runs; the process is then killed
            // so Serve can take its port.
            JObject state = JObject.Parse(Kitchen.Sim("to-get-state-updates", "{}"));
            kitchen.StopSim();
            // abe-sim answers from here on: mediumBowl3 moved and without its orientation, and a new tomato1 whose
            // first constants request fails
            JObject updates = (JObject)state["response"]["updates"];
            // mediumBowl3 comes back moved but with no orientation, and tomato1 is a new object.
            updates["mediumBowl3"] = JObject.Parse("{\"position\": [0.5, -1.0, 0.9]}");
            updates["tomato1"] = JObject.Parse("{\"type\": \"Tomato\", \"position\": [1.5, 0.2, 0.95], \"orientation\": [0, 0, 0, 1], \"filename\": \"./urdf/vegetable.urdf\"}");
            int constantsAsked = 0;
            using (Kitchen.Serve(context =>
            {
                string command = context.Request.Url.AbsolutePath;
                // The post-increment makes the comparison true only for the first constants
                // request.
                if (command.EndsWith("to-get-object-constants") && constantsAsked++ == 0)
                {
                    // the connection drops in the middle of the answer
                    context.Response.ContentLength64 = 64;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"response\""), 0, 11);
                    context.Response.Abort();
                    return null;
                }
                // The same state is replayed for every state request.
                return command.EndsWith("to-get-state-updates") ? state.ToString()
                    : command.EndsWith("to-get-object-constants") ? "{\"response\": {\"dispositions\": {\"graspable\": true, \"cuttable\": true}}}"
                    : "{\"response\": {}}";
            }))
            {
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("tomato1")?.GetComponent<TagProvider>() != null, 3000));
                Assert.True(GameObject.Find("tomato1").GetComponent<TagProvider>().cuttable);
                // Two requests means the failed constants request was asked again once and then
                // answered.
                Assert.Equal(2, constantsAsked);
                // The pose without an orientation still moves the bowl.
                Assert.True(Vector3.Distance(new Vector3(1.0f, 0.9f, 0.5f), Kitchen.Find("mediumBowl3").transform.position) < 1e-4f);
                Assert.Empty(PlayerLoop.Exceptions);
            }
        }
    }

    [Fact]
    public void AffordanceLoaderFollowsTheSimulationWithOneStateRequestAtATime()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // Stops the scene's own loader so that only the new AffordanceLoader polls for state.
            Kitchen.Find("URDFLoader").GetComponent<URDFKitchenLoader>().StopAllCoroutines();
            // the loader of the other scene, wired as its inspector would be
            GameObject abe = Kitchen.Find("abe");
            AffordanceLoader loader = new GameObject("AffordanceLoader").AddComponent<AffordanceLoader>();
            loader.abe = abe;
            loader.actualRightHand = Kitchen.Find("abe/Root/Ribs/Right_Shoulder_Joint_01/Right_Upper_Arm_Joint_01/Right_Forearm_Joint_01/Right_Wrist_Joint_01").transform;
            loader.rightHandTarget = Kitchen.Find("abe/Rig1/IKRightHand/IKRightHand_target").transform;
            loader.leftHandTarget = Kitchen.Find("abe/Rig1/IKLeftHand/IKLeftHand_target").transform;
            loader.neckTarget = Kitchen.Find("abe/Rig1/IKNeck/IKNeck_target").transform;
            loader.chestTarget = Kitchen.Find("abe/Rig1/IKChest/IKChest_target").transform;
            // The loader must report that loading finished before its request rate is measured.
            Assert.True(PlayerLoop.RunUntil(() => kitchen.Output.Contains("LoadFinishedEvent Triggered!"), 3000));

            // a new state request waits for the answer to the one before, which comes in a later frame
            int before = kitchen.Log.Count;
            PlayerLoop.RunFrames(30);
            Thread.Sleep(500);
            // 30 frames plus half a second must give between 1 and 15 state requests, fewer than
            // one per frame.
            Assert.InRange(kitchen.Log.Skip(before).Count(l => l.StartsWith("to-get-state-updates")), 1, 15);
            Kitchen.Sim("to-go-to-pose", "{\"position\": [1.5, 0.5], \"yaw\": 0}");
            // Pose [1.5, 0.5] maps to Unity (-0.5, 0, 1.5) by the same x = -y, z = x mapping.
            Assert.True(PlayerLoop.RunUntil(() => Vector3.Distance(new Vector3(-0.5f, 0, 1.5f), abe.transform.position) < 1e-4f, 3000));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}

