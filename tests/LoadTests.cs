/*
 * Checks that loading builds the simulated objects with their tags, components and parents, and
 * that without abe-sim the loading screen swaps its text for an error and abe is never created.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadTests
{
    [Fact]
    public void KitchenLoadsEveryObjectOfTheSimulation()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            GameObject bowl = Kitchen.Find("mediumBowl1");
            Assert.Equal("simObject", bowl.tag);
            Assert.True(bowl.GetComponent<TagProvider>().canContain && bowl.GetComponent<TagProvider>().graspable);
            Assert.Equal("counterTop", bowl.transform.parent.name);
            Assert.NotNull(Kitchen.Find("oven").GetComponent<DoorManager>().door);
            Assert.NotNull(Kitchen.Find("abe").GetComponent<RobotOrderListener>());
            Assert.True(Kitchen.Find("PlayerController").GetComponent<QuavovikController>().enabled);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void LoadingScreenShowsTheErrorWhenAbeSimIsNotRunning()
    {
        using (var kitchen = new Kitchen(withSim: false))
        {
            // The loading text must vanish within the 3000 limit. Only then are the error message
            // and abe's absence checked.
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("LoadingText") == null, 3000));
            Assert.NotNull(GameObject.Find("ErrorMessage"));
            Assert.Null(GameObject.Find("abe"));
        }
    }
}
