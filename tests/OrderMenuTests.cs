/*
 * Drives the robot order menu with scripted clicks and toggles, and checks the JSON that each
 * confirmed submenu sends to abe-sim. It also covers the message and still-open submenu left by an
 * empty column, the greying in one transfer column of an object picked in the other, and the floor
 * ray control that Back from Move turns on. Each test loads the kitchen, runs its steps, then
 * asserts on kitchen.Received, the output or the scene.
 */
using System;
using System.IO;
using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OrderMenuTests
{
    /// <summary>
    /// Path prefixes of the two transfer columns' toggle lists. A toggle's name is the object's
    /// name followed by Toggle.
    /// </summary>
    const string From = "TransferSubmenu/Column1/Viewport/Content1/";
    const string To = "TransferSubmenu/Column2/Viewport/Content2/";

    [Fact]
    public void SubmenusSendThePickedObjectsAndClose()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            // The wait 2 after each submenu click leaves frames for the submenu to open before its
            // toggles are used.
            kitchen.Run("click RobotOrderUI/Transfer", "wait 2", "toggle " + From + "mediumBowl1Toggle", "toggle " + To + "mediumBowl2Toggle",
                "click TransferSubmenu/Confirm");
            kitchen.Received("to-transfer", "\"containerWithInputIngredients\":\"mediumBowl1\"", "\"targetContainer\":\"mediumBowl2\"");
            kitchen.Run("click RobotOrderUI/Portion", "wait 2", "toggle PortionSubmenu/Column1/Viewport/Content1/sugarBagToggle",
                "toggle PortionSubmenu/Column2/Viewport/Content2/mediumBowl2Toggle", "click PortionSubmenu/AmountPicker/AmountDisplay/+10",
                "click PortionSubmenu/Confirm");
            // The test expects the amount picker to start at 100, so the single +10 click gives a
            // quantity of 110. Unlike the transfer body, this body has spaces after its colons.
            kitchen.Received("to-portion", "\"containerWithIngredient\": \"sugarBag\"", "\"targetContainer\": \"mediumBowl2\"", "\"quantity\": 110");
            kitchen.Run("click Back");
            kitchen.Run("click RobotOrderUI/Wait", "wait 2", "click WaitSubmenu/Wait5");
            kitchen.Received("to-wait", "\"frames\": 1200");
            // After the wait order the main menu is expected back: Transfer shown, Back hidden and
            // the wait submenu gone.
            Assert.True(Kitchen.Find("RobotOrderUI/Transfer").activeSelf);
            Assert.False(Kitchen.Find("RobotOrderUI/Back").activeSelf);
            Assert.Null(GameObject.Find("WaitSubmenu"));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void ConfirmWithAnEmptyColumnLogsItsMessageAndSendsNothing()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("click RobotOrderUI/Mix", "wait 2", "toggle MixSubmenu/Column1/Viewport/Content1/mediumBowl1Toggle",
                "click MixSubmenu/Confirm", "wait 30");
            Assert.Contains("Container and tool must both be picked!", kitchen.Output);
            Assert.DoesNotContain(kitchen.Log, l => l.StartsWith("to-mix "));
            Assert.NotNull(GameObject.Find("MixSubmenu"));
        }
    }

    [Fact]
    public void TransferToggleGreysTheSameObjectInTheOtherColumnWhileOn()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            kitchen.Run("click RobotOrderUI/Transfer", "wait 2", "toggle " + From + "mediumBowl1Toggle");
            Toggle bowl1 = Kitchen.Find(To + "mediumBowl1Toggle").GetComponent<Toggle>();
            Assert.False(bowl1.interactable);

            // Picking another start turns mediumBowl1 off in its group
            kitchen.Run("toggle " + From + "mediumBowl2Toggle");
            Assert.True(bowl1.interactable);
            Assert.False(Kitchen.Find(To + "mediumBowl2Toggle").GetComponent<Toggle>().interactable);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void BackFromMoveTurnsFloorControlOn()
    {
        using (var kitchen = new Kitchen())
        {
            kitchen.Load();
            RayInteractable floor = Kitchen.Find("floor").GetComponent<RayInteractable>();
            // Floor ray control starts off after loading, and Back from the Move submenu is what
            // must turn it on.
            Assert.False(floor.enabled);
            kitchen.Run("click RobotOrderUI/Move");
            Assert.False(Kitchen.Find("RobotOrderUI/Fetch").activeSelf);
            kitchen.Run("click Back");
            Assert.True(floor.enabled);
            Assert.True(Kitchen.Find("RobotOrderUI/Fetch").activeSelf);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
