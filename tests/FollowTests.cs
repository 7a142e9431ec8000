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
            Kitchen.Sim("to-set-object-pose", "{\"object\": \"mediumBowl3\", \"position\": [0.5, -1.0, 0.9]}");
            Kitchen.Sim("to-set-joint", "{\"object\": \"oven\", \"joint\": \"base_to_door\", \"position\": 1.5}");
            Kitchen.Sim("to-remove-object", "{\"name\": \"apple1\"}");
            Kitchen.Sim("to-add-object", "{\"name\": \"tomato1\", \"object\": {\"type\": \"Tomato\", \"position\": [1.5, 0.2, 0.95], \"filename\": \"./urdf/vegetable.urdf\", \"fn\": {\"graspable\": true, \"cuttable\": true}}}");

            GameObject bowl = Kitchen.Find("mediumBowl3");
            DoorManager oven = Kitchen.Find("oven").GetComponent<DoorManager>();
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("tomato1")?.GetComponent<TagProvider>() != null && GameObject.Find("apple1") == null && oven.doorStatus == "open", 3000));
            Assert.True(Vector3.Distance(new Vector3(1.0f, 0.9f, 0.5f), bowl.transform.position) < 1e-4f);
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
            kitchen.Run("key a");
            Assert.True(PlayerLoop.RunUntil(() => abe.GetComponent<Animator>().GetBool("isWalking"), 3000));
            Assert.True(PlayerLoop.RunUntil(() => loader.currentObject != null && loader.currentObject.name == "mediumBowl1", 3000));
            Assert.True(PlayerLoop.RunUntil(() => loader.robotActions == "NO ACTION", 3000));
            Assert.Null(loader.currentObject);
        }
    }
}
