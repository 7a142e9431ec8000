/*
 * Drives the kitchen scene through the Kitchen harness with point, click and wait commands, and
 * checks three things: which affordance buttons appear, which commands and JSON bodies reach the
 * AbeSim process, and what the menu, highlights and amount picker show afterwards. Each test
 * builds a fresh Kitchen in a using block, so disposal kills the process and resets PlayerLoop.
 * Each test then waits for Load and one frame, acts, and ends by asserting that PlayerLoop
 * recorded no exceptions. Order turns a compact role-order string into commands, and Sent pulls
 * the n-th received body of a command out of the process log.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Oculus.Interaction;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AffordanceMenuTests
{
    [Fact]
    public void PointingAtABowlThenTransferThenAnotherBowlSendsTheTransfer()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("wait 1");
            // The whisk is pointed at between the two bowls, yet the received body must still name
            // mediumBowl1 as the source and mediumBowl2 as the target.
            kitchen.Run("point mediumBowl1", "click TransferButton(Clone)", "point whisk", "point mediumBowl2");
            kitchen.Received("to-transfer", "\"containerWithInputIngredients\":\"mediumBowl1\"", "\"targetContainer\":\"mediumBowl2\"");
            // Exactly one to-transfer line is logged, so the finished order is sent once and not
            // again on later frames.
            Assert.Single(kitchen.Log, l => l.StartsWith("to-transfer "));
            Assert.False(Kitchen.Find("AffordanceMenuHolder/AffordanceMenu").activeSelf);
            // After the order is sent the menu is hidden, and pointing at any object brings it
            // back.
            kitchen.Run("point whisk");
            Assert.True(Kitchen.Find("AffordanceMenuHolder/AffordanceMenu").activeSelf);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void AnObjectsTagsGiveItsButtons()
    {
        // Expected button names per object, in AffordanceUI's child order with the Button(Clone)
        // suffix stripped; the joined string is compared whole, so the order of names matters.
        var expected = new Dictionary<string, string>
        {
            ["whisk"] = "Fetch MixReverse BeatReverse MingleReverse",
            ["knife"] = "Fetch CutReverse PeelReverse SeedReverse",
            ["apple1"] = "Fetch Substitute Cut Peel Seed",
            ["oven"] = "BakeOven FryStove MeltReverse PreheatOven",
            ["sink"] = "BakeTarget FryTarget BringToTemperature Flour Grease Wash",
            ["butterBag"] = "Fetch Transfer TransferReverse Mix Sprinkle Line Shape ShapeReverse Portion PortionReverse "
                + "Beat BringToTemperature Flour Grease GreaseReverse Melt Mingle",
            ["sugarShaker"] = "Fetch Transfer TransferReverse Mix Sprinkle SprinkleReverse Line Shape ShapeReverse PortionReverse "
                + "Beat BringToTemperature Flour Grease Melt Mingle",
        };
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("wait 1");
            foreach (var pair in expected)
            {
                // The frame after each point lets the menu rebuild for the new object before its
                // buttons are read.
                kitchen.Run("point " + pair.Key, "wait 1");
                Transform buttons = Kitchen.Find("AffordanceUI").transform;
                Assert.Equal(pair.Value, string.Join(" ", buttons.Cast<Transform>().Select(b => b.name.Replace("Button(Clone)", ""))));
                // The second UI, Affordance Screen, must hold as many children as AffordanceUI has
                // buttons.
                Assert.Equal(buttons.childCount, Kitchen.Find("Affordance Screen").transform.childCount);
            }
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void BakeAndFryTakeTheirPartsInAnyRoleOrderAndWashTakesItsThingThenItsDestination()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("wait 1");
            // Each entry is "Role first second third" as Order reads it: bakingTray1, oven or
            // counterTop is picked first through its role's button, and the other two follow in
            // both orders, giving six permutations.
            string[] bakes = { "Container bakingTray1 oven counterTop", "Container bakingTray1 counterTop oven", "Oven oven bakingTray1 counterTop",
                "Oven oven counterTop bakingTray1", "Target counterTop oven bakingTray1", "Target counterTop bakingTray1 oven" };
            for (int i = 0; i < bakes.Length; i++)
            {
                Order(kitchen, bakes[i], "Bake");
                // The count is i + 1 because every earlier bake was sent too, so iteration i's
                // body is the (i+1)-th to-bake line in the log.
                JObject bake = Sent(kitchen, "to-bake", i + 1);
                // Whatever order the parts were pointed at, each part must land in the same field.
                Assert.Equal(("bakingTray1", "oven", "counterTop"), ((string)bake["thingToBake"], (string)bake["oven"], (string)bake["inputDestinationContainer"]));
            }
            // One fry order per starting role: stove, target and container.
            string[] fries = { "Stove kitchenStove counterTop pot1", "Target counterTop pot1 kitchenStove", "Container pot1 kitchenStove counterTop" };
            for (int i = 0; i < fries.Length; i++)
            {
                Order(kitchen, fries[i], "Fry");
                JObject fry = Sent(kitchen, "to-fry", i + 1);
                Assert.Equal(("pot1", "kitchenStove"), ((string)fry["thingToFry"], (string)fry["stoveToFryOn"]));
            }
            // Wash is started from the sink; the first object pointed at after the click is the
            // thing to wash, and the second is its destination.
            kitchen.Run("wait 1", "point sink", "click WashButton(Clone)", "point broccoli1", "point mediumBowl2");
            JObject wash = Sent(kitchen, "to-wash", 1);
            Assert.Equal(("broccoli1", "mediumBowl2"), ((string)wash["thingToWash"], (string)wash["inputDestinationContainer"]));
            Assert.Single(kitchen.Log, l => l.StartsWith("to-wash "));
            Assert.False(Kitchen.Find("AffordanceMenuHolder/AffordanceMenu").activeSelf);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void TheAmountPickerStaysAtOneOrMoreAndItsAmountGoesWithTheOrder()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("wait 1");
            // Portion on flourBag opens the amount picker, and the frame after the click lets it
            // appear.
            kitchen.Run("point flourBag", "click PortionButton(Clone)", "wait 1");
            AmountPicker picker = Kitchen.Find("AmountDisplay").GetComponent<AmountPicker>();
            Assert.Equal(100, picker.currentAmount);
            // Nine clicks of -10 take the amount from 100 to 10, then nine clicks of -1 take it
            // from 10 to 1.
            kitchen.Run(Enumerable.Repeat("click -10", 9).Concat(Enumerable.Repeat("click -1", 9)).ToArray());
            // One more -1 click and a direct decreaseAmount of 5 must both leave the amount at 1.
            kitchen.Run("click -1", "call AmountDisplay AmountPicker decreaseAmount 5");
            Assert.Equal(1, picker.currentAmount);
            // At 1 every minus button is disabled.
            Assert.All(new[] { "-100", "-10", "-1" }, b => Assert.False(Kitchen.Find(b).GetComponent<Button>().interactable));
            kitchen.Run("click +10");
            // 1 + 10 = 11, shown with the gram unit.
            Assert.Equal("11 g", Kitchen.Find("AmountWrapper/Amount Indicator").GetComponent<TextMeshProUGUI>().text);
            Assert.True(Kitchen.Find("-1").GetComponent<Button>().interactable && Kitchen.Find("-10").GetComponent<Button>().interactable);
            // A portion has no temperature confirm button.
            Assert.Null(GameObject.Find("TemperatureConfirm"));
            kitchen.Run("point mediumBowl1");
            // Parts are matched as substrings, so the spacing after each colon must be exactly as
            // the scene writes it.
            kitchen.Received("to-portion", "\"containerWithIngredient\": \"flourBag\"", "\"targetContainer\": \"mediumBowl1\"", "\"quantity\": 11");

            // The expected 111 is the 11 left from the portion plus this +100 click, so the picker
            // carries its amount into the next order.
            kitchen.Run("wait 1", "point mediumBowl2", "click BringToTemperatureButton(Clone)", "click +100", "wait 1", "click TemperatureConfirm");
            kitchen.Received("to-bring-to-temperature", "\"containerWithIngredients\":\"mediumBowl2\"", "\"temperatureQuantity\":111");
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void SelectingTheFloorClosesTheMenuAndResetsHighlightsAndRays()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("wait 1");
            kitchen.Run("point mediumBowl1", "wait 1");
            // Clicks the new UI's Mix button for the bowl; Click must report true.
            Assert.True(Kitchen.Find("Affordance Screen").transform.Find("Affordance 4").GetComponent<Button>().Click()); // the new UI's Mix
            Material whisk = Kitchen.Find("whisk").GetComponent<AffordanceHighlighter>().renderers[0].materials[0];
            RayInteractable canvas = Kitchen.Find("CanvasWrapper").GetComponent<RayInteractable>();
            // Mix on a bowl highlights the whisk through its emission keyword and turns off the
            // canvas's ray interactable while the choice is pending.
            Assert.True(whisk.IsKeywordEnabled("_EMISSION"));
            Assert.False(canvas.enabled);
            Assert.NotNull(GameObject.Find("Information Panel"));

            Kitchen.Find("floor").GetComponent<RayInteractable>().enabled = true;
            kitchen.Run("point floor", "wait 1");
            // Selecting the floor hides the menu, clears the highlight, re-enables the canvas,
            // empties both button containers and removes the information panel.
            Assert.False(Kitchen.Find("AffordanceMenuHolder/AffordanceMenu").activeSelf);
            Assert.False(whisk.IsKeywordEnabled("_EMISSION"));
            Assert.True(canvas.enabled);
            Assert.Equal(0, canvas.transform.Find("AffordanceUI").childCount);
            Assert.Equal(0, Kitchen.Find("Affordance Screen").transform.childCount);
            Assert.Null(GameObject.Find("Information Panel"));
            Assert.False(Kitchen.Find("floor").GetComponent<RayInteractable>().enabled);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    // "Role first second third": points at the first object, clicks the button of its role, points at the other two
    static void Order(Kitchen kitchen, string order, string verb)
    {
        // Example: "Container bakingTray1 oven counterTop" becomes wait 1, point bakingTray1,
        // click BakeContainerButton(Clone), point oven, point counterTop.
        string[] words = order.Split(' ');
        kitchen.Run("wait 1", "point " + words[1], "click " + verb + words[0] + "Button(Clone)", "point " + words[2], "point " + words[3]);
    }

    // The body of the count-th command of that name the stand-in received
    static JObject Sent(Kitchen kitchen, string command, int count)
    {
        // Frames run for up to 3000 ms until at least count lines for the command are logged, and
        // the test fails with a message otherwise.
        Assert.True(PlayerLoop.RunUntil(() => kitchen.Log.Count(l => l.StartsWith(command + " ")) >= count, 3000), "abe-sim did not receive " + command);
        // Takes the count-th matching line and parses everything after the command name and its
        // space as JSON.
        return JObject.Parse(kitchen.Log.Where(l => l.StartsWith(command + " ")).ElementAt(count - 1).Substring(command.Length + 1));
    }
}
