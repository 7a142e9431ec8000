/*
 * Checks manual control of abe from controller input. The right thumbstick turns abe, and a press
 * grabs what the robot view highlights or drops what is held. Buttons Two and One move the gaze
 * offset over the cone or the user's head, and NearestObejct picks the closest graspable object.
 * Input runs as kitchen.Run steps with frame waits, and results are read from RobotIKController
 * fields, the Animator's look-at position and object parents.
 */
using UnityEngine;
using Xunit;

public class SteerTests
{
    // Reads abe's yaw right after RobotMoveController.Update, before the loader's next state update puts abe back
    // at abe-sim's orientation (which it does on every update).
    class YawProbe : MonoBehaviour
    {
        public float yaw;

        void Update()
        {
            yaw = transform.eulerAngles.y;
        }
    }

    static void Press(Kitchen kitchen)
    {
        // A full press: the button is held one frame and released, then two frames pass so the
        // grab or drop takes effect before callers assert.
        kitchen.Run("button SecondaryThumbstick down", "wait 1", "button SecondaryThumbstick up", "wait 2");
    }

    [Fact]
    public void ThumbstickTurnsAbeAndAPressMakesItTakeWhatItSeesIntoItsHand()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject abe = Kitchen.Find("abe");
            YawProbe probe = abe.AddComponent<YawProbe>();
            kitchen.Run("button SecondaryThumbstickRight down", "wait 3");
            // Three frames held right are expected to turn abe by between 0.5 and 10 degrees.
            Assert.InRange(probe.yaw, 0.5f, 10f);
            kitchen.Run("button SecondaryThumbstickRight up", "wait 1");

            GameObject cup = Kitchen.Find("studyCup");
            // touch puts the cup in abe's RobotView, which must highlight it by enabling emission
            // before the press grabs it.
            kitchen.Run("touch abe/RobotView studyCup");
            Assert.True(cup.GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
            Press(kitchen);
            Transform seeker = cup.transform.parent;
            Assert.Equal("PositionSeeker", seeker.name);
            // A grabbed object is parented to a PositionSeeker and held, to within a millimetre,
            // at its child named after the object plus Position.
            Assert.True(Vector3.Distance(seeker.Find("studyCupPosition").position, cup.transform.position) < 0.001f);
            Assert.True(abe.GetComponent<RobotIKController>().abeParent);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void APressWithNothingInViewDoesNothingAndAPressWhileHoldingDrops()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            RobotIKController ik = Kitchen.Find("abe").GetComponent<RobotIKController>();
            // With nothing in view the press must not start a right-hand grab.
            Press(kitchen);
            Assert.False(ik.grabbingRight);

            GameObject box = Kitchen.Find("studyBox");
            kitchen.Run("touch abe/RobotView studyBox");
            Press(kitchen);
            Assert.Equal("PositionSeeker", box.transform.parent.name);
            // A second press while holding drops the box: it is unparented and every grab field is
            // cleared.
            Press(kitchen);
            Assert.Null(box.transform.parent);
            Assert.False(ik.grabbingRight || ik.abeParent);
            Assert.Null(ik.grabbedRightHand);

            kitchen.Run("leave abe/RobotView studyBox");
            // leave takes the box out of view, which must switch its emission off again.
            Assert.False(box.GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void ButtonsTwoAndOneRaiseAndLowerTheGazeOnTheConeOrTheUser()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject abe = Kitchen.Find("abe");
            RobotIKController ik = abe.GetComponent<RobotIKController>();
            Animator animator = abe.GetComponent<Animator>();
            kitchen.Run("button Two down", "wait 10", "button Two up", "wait 1");
            // Each frame Two is held is expected to add 0.01, so ten frames give 0.10. Four frames
            // of One then bring it back to 0.06.
            Assert.Equal(0.10f, ik.gazeOffset.y, 3);
            Assert.True(Vector3.Distance(ik.cone.transform.position + ik.gazeOffset, animator.lookAtPosition) < 0.001f);

            kitchen.Run("button One down", "wait 4", "button One up", "wait 1");
            Assert.Equal(0.06f, ik.gazeOffset.y, 3);

            // With lookAtUser set, the gaze target moves from the cone to the CenterEyeAnchor and
            // keeps the same offset.
            ik.lookAtUser = true;
            kitchen.Run("wait 1");
            Vector3 head = Kitchen.Find("CenterEyeAnchor").transform.position;
            Assert.True(Vector3.Distance(head + ik.gazeOffset, animator.lookAtPosition) < 0.001f);
        }
    }

    [Fact]
    public void NearestObejctPicksTheNearestGraspableObject()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject abe = Kitchen.Find("abe");
            GameObject first = null;
            // a second search, after the nearest object has gone far away, picks the one nearest now
            for (int search = 0; search < 2; search++)
            {
                kitchen.Run("call abe RobotIKController NearestObejct");
                GameObject picked = abe.GetComponent<RobotIKController>().grabbedRightHand;
                // The second pick must differ from the first, since the first has been moved away.
                Assert.True(picked.GetComponent<TagProvider>().graspable && picked != first);
                float distance = Vector3.Distance(picked.transform.position, abe.transform.position);
                foreach (GameObject other in GameObject.FindGameObjectsWithTag("simObject"))
                {
                    if (other.GetComponent<TagProvider>().graspable)
                    {
                        Assert.True(Vector3.Distance(other.transform.position, abe.transform.position) >= distance);
                    }
                }
                first = picked;
                Kitchen.Sim("to-set-object-pose", "{\"object\": \"" + picked.name + "\", \"position\": [20.0, 20.0, 0.9]}");
                // Waits until the scene shows the move. The test expects a sim x of 20 to appear
                // here as an x below -19.
                Assert.True(PlayerLoop.RunUntil(() => picked.transform.position.x < -19, 3000));
            }
        }
    }
}
