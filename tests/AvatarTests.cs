/*
 * Checks the to-update-avatar messages the scene sends to the AbeSim process, together with the
 * grasp and door-handle state held on QuavovikController and DoorManager, using touch, leave and
 * trigger commands for the hands.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The avatar sync, grasping objects and opening doors by hand
public class AvatarTests
{
    static JObject Body(string line)
    {
        // A log line is the command name followed by its JSON body, so parsing starts at the first
        // brace.
        return JObject.Parse(line.Substring(line.IndexOf('{')));
    }

    [Fact]
    public void AvatarSyncSendsTheHeadAndHandsEachFrame()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            Vector3 head = GameObject.Find("CenterEyeAnchor").transform.position;
            JObject avatar = Body(kitchen.Received("to-update-avatar"));
            // Unity's head position (x, y, z) is sent as (z, -x, y); the values are compared to
            // two decimals.
            Assert.Equal(head.z, (float)avatar["positionHead"][0], 2);
            Assert.Equal(-head.x, (float)avatar["positionHead"][1], 2);
            Assert.Equal(head.y, (float)avatar["positionHead"][2], 2);
            Assert.Empty(avatar["graspRight"]);
            int before = kitchen.Log.Count(l => l.StartsWith("to-update-avatar"));
            // Waits for more than three further syncs, so the orientation comparison below covers
            // several frames.
            Assert.True(PlayerLoop.RunUntil(() => kitchen.Log.Count(l => l.StartsWith("to-update-avatar")) > before + 3, 3000));
            // hands held still keep their orientation from one sync to the next
            var syncs = kitchen.Log.Where(l => l.StartsWith("to-update-avatar")).Skip(before).Select(Body).ToList();
            // The hands do not move, so every sync's pair of orientations must be identical and
            // reduce to one distinct value.
            Assert.Single(syncs.Select(s => s["orientationRight"].ToString() + s["orientationLeft"]).Distinct());
        }
    }

    [Fact]
    public void RightHandGraspsABowlWithItsContentsAndTheBowlFollowsTheHand()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // Places onion1 in the bowl's inner collider, then touches the bowl with the right
            // hand and presses the right grip.
            kitchen.Run("touch onion1 mediumBowl1/bowlInsideCollider(Clone)", "touch right mediumBowl1", "trigger SecondaryHandTrigger 1");
            JObject avatar = Body(kitchen.Received("to-update-avatar", "\"graspRight\": [\"mediumBowl1\"]"));
            // The bowl's contents travel with the grasp in objectsToMoveRight.
            Assert.Equal(new[] { "onion1" }, avatar["objectsToMoveRight"].Select(t => (string)t));
            Vector3 hand = Kitchen.Find("right").transform.position;
            // The hand position is read once, and the bowl must come within 5 cm of it.
            Assert.True(PlayerLoop.RunUntil(() => Vector3.Distance(Kitchen.Find("mediumBowl1").transform.position, hand) < 0.05f, 3000));
        }
    }

    [Fact]
    public void LeavingAnObjectClearsTheGraspableListsAndTheLeftHandGraspsToo()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            QuavovikController quavovik = Kitchen.Find("PlayerController").GetComponent<QuavovikController>();
            DoorManager fridge = Kitchen.Find("fridge").GetComponent<DoorManager>();
            // Touching the handle before the door has settled closed would not test opening.
            Assert.True(PlayerLoop.RunUntil(() => fridge.fridgeDoorStatus == "close", 3000));
            kitchen.Run("touch left whisk", "trigger PrimaryHandTrigger 1");
            kitchen.Received("to-update-avatar", "\"graspLeft\": [\"whisk\"]");
            // Leaving the whisk empties the left hand's graspable list, and the right hand on the
            // handle of the closed door sets its status to open.
            kitchen.Run("leave left whisk", "touch right fridge/base_link/fridge_door/fridge_handle");
            Assert.Empty(quavovik.leftHandGraspable);
            Assert.Equal("open", quavovik.clopenStatusRight);
            // either hand on the closed door's handle opens it; leaving clears only that hand's intent
            kitchen.Run("touch left fridge/base_link/fridge_door/fridge_handle");
            Assert.Equal("open", quavovik.clopenStatusLeft);
            kitchen.Run("leave left fridge/base_link/fridge_door/fridge_handle");
            // Leaving with the left hand clears only the left status; the right one stays open
            // until that hand leaves too.
            Assert.Equal(("open", ""), (quavovik.clopenStatusRight, quavovik.clopenStatusLeft));
            kitchen.Run("leave right fridge/base_link/fridge_door/fridge_handle");
            Assert.Equal("", quavovik.clopenStatusRight);
        }
    }

    [Fact]
    public void TouchingTheFridgeHandleOpensTheFridgeDoor()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            DoorManager fridge = Kitchen.Find("fridge").GetComponent<DoorManager>();
            Assert.True(PlayerLoop.RunUntil(() => fridge.fridgeDoorStatus == "close", 3000));
            kitchen.Run("touch right fridge/base_link/fridge_door/fridge_handle");
            kitchen.Received("to-update-avatar", "\"clopenRight\": \"open\"");
            Assert.True(PlayerLoop.RunUntil(() => fridge.fridgeDoorStatus == "open", 3000));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
