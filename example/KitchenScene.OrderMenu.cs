// The host's part: the robot order menu and its submenu prefabs, wired as Unity's inspector would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class KitchenScene
{
    // The seconds the wait submenu offers, one button each
    static readonly int[] WaitSeconds = { 5, 10, 30, 60 };

    /// <summary>
    /// Builds RobotOrderUI with one Button plus MenuButton per order, each holding its submenu
    /// prefab, and a hidden Back button wired to the menu's backButton.
    /// </summary>
    static void BuildOrderMenu()
    {
        GameObject ui = Root("RobotOrderUI");
        RobotOrderMenu menu = Add<RobotOrderMenu>(ui);
        // TransferToggle pairs Content1 with Content2 only: Bake's Content3 would have no other list
        GameObject toggle = TogglePrefab("Toggle", false);
        GameObject transferToggle = TogglePrefab("TransferToggle", true);

        // The order of this list is the order the buttons are added to menu.menuButtons. Shape
        // reuses the TransferSubmenu script, and its confirm calls robotShape on it. Move has no
        // submenu.
        var buttons = new (string name, GameObject subMenu)[]
        {
            ("Fetch", FetchSubmenuPrefab()),
            ("Portion", PortionSubmenuPrefab(toggle)),
            ("Mix", ColumnsSubmenuPrefab<MixSubmenu>("MixSubmenu", 2, toggle, "robotMix")),
            ("Line", ColumnsSubmenuPrefab<LineSubmenu>("LineSubmenu", 2, toggle, "robotLine")),
            ("Bake", ColumnsSubmenuPrefab<BakeSubmenu>("BakeSubmenu", 3, toggle, "robotBake")),
            ("Transfer", ColumnsSubmenuPrefab<TransferSubmenu>("TransferSubmenu", 2, transferToggle, "robotTransfer")),
            ("Shape", ColumnsSubmenuPrefab<TransferSubmenu>("ShapeSubmenu", 2, transferToggle, "robotShape")),
            ("Sprinkle", ColumnsSubmenuPrefab<SprinkleSubmenu>("SprinkleSubmenu", 2, transferToggle, "robotSprinkle")),
            ("Wait", WaitSubmenuPrefab()),
            ("Move", null),
        };
        foreach (var (name, subMenu) in buttons)
        {
            Button button = ButtonObject(ui, name);
            MenuButton menuButton = Add<MenuButton>(button.gameObject);
            menuButton.subMenu = subMenu;
            // The name plus "Submenu" gives the same name as the prefab built for it above, e.g.
            // "Fetch" gives "FetchSubmenu". Move gets "MoveSubmenu" although its subMenu is null.
            menuButton.subMenuName = name + "Submenu";
            if (name == "Move")
            {
                Add<MoveButton>(button.gameObject);
            }
            // Each foreach iteration has its own name variable, so every button passes its own
            // name to hideAllOtherButtons.
            button.onClick.AddListener(() => menu.hideAllOtherButtons(name));
            menu.menuButtons.Add(button.gameObject);
        }

        Button back = ButtonObject(ui, "Back");
        Wire(back.onClick, menu, "backButton");
        menu.backButtonObject = back.gameObject;
        // The Back button starts hidden.
        back.gameObject.SetActive(false);
    }

    // A toggle the submenus list an object with; the transfer one greys the same object in the other column
    static GameObject TogglePrefab(string name, bool transfer)
    {
        return PlayerLoop.Prefab(name, g =>
        {
            Toggle toggle = Add<Toggle>(g);
            Add<Text>(Child(g, "Label"));
            if (transfer)
            {
                TransferToggle transferToggle = Add<TransferToggle>(g);
                // The private static method is found by reflection so that CreateDelegate can bind
                // its first parameter.
                MethodInfo changed = typeof(KitchenScene).GetMethod(nameof(ChangeToggleInOtherList), BindingFlags.NonPublic | BindingFlags.Static);
                // Binding the TransferToggle as the first argument turns the two-parameter static
                // method into a one-argument UnityAction<bool>. The event's bool then arrives as
                // isOn.
                toggle.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), transferToggle, changed));
            }
        });
    }

    // The inspector calls a no-argument method from a bool event; bound to the TransferToggle, so Instantiate re-points it
    static void ChangeToggleInOtherList(TransferToggle toggle, bool isOn)
    {
        // isOn is ignored, so this runs on every change of the toggle, both on and off.
        toggle.changeToggleInOtherList();
    }

    // A submenu of toggle columns Column<i>/Viewport/Content<i> and its confirm button
    static GameObject ColumnsSubmenuPrefab<T>(string name, int columns, GameObject toggle, string confirm) where T : MonoBehaviour
    {
        return PlayerLoop.Prefab(name, g => ColumnsSubmenu<T>(g, columns, toggle, confirm));
    }

    static T ColumnsSubmenu<T>(GameObject g, int columns, GameObject toggle, string confirm) where T : MonoBehaviour
    {
        T submenu = Add<T>(g);
        // The field is assigned by its name, so the submenu script needs a field called
        // togglePrefab.
        Set(submenu, "togglePrefab", toggle);
        // Columns are numbered from 1. Bake's 3 gives Column1/Viewport/Content1 to
        // Column3/Viewport/Content3, each with its own ToggleGroup.
        for (int i = 1; i <= columns; i++)
        {
            Add<ToggleGroup>(Child(g, "Column" + i + "/Viewport/Content" + i));
        }
        Wire(ButtonObject(g, "Confirm").onClick, submenu, confirm);
        return submenu;
    }

    static GameObject PortionSubmenuPrefab(GameObject toggle)
    {
        return PlayerLoop.Prefab("PortionSubmenu", g =>
        {
            // Portion first builds the two-column body in the same object, then adds the amount
            // picker and its indicator text.
            ColumnsSubmenu<PortionSubmenu>(g, 2, toggle, "robotPortion");
            AmountPickerObject(g);
            Text(Child(g, "AmountPicker"), "Amount Indicator");
        });
    }

    static GameObject FetchSubmenuPrefab()
    {
        // Each listed fetch item is a labelled Button whose click calls robotFetch on its own
        // FetchButton.
        GameObject item = PlayerLoop.Prefab("FetchButton", g =>
        {
            Text(g, "ButtonText");
            Wire(Add<Button>(g).onClick, Add<FetchButton>(g), "robotFetch");
        });
        return PlayerLoop.Prefab("FetchSubmenu", g =>
        {
            Add<FetchSubmenu>(g).submenuButtonPrefab = item;
            // The ScrollSubmenu/Viewport/Content path is created here so that it exists inside the
            // submenu.
            Child(g, "ScrollSubmenu/Viewport/Content");
        });
    }

    static GameObject WaitSubmenuPrefab()
    {
        return PlayerLoop.Prefab("WaitSubmenu", g =>
        {
            WaitSubmenu submenu = Add<WaitSubmenu>(g);
            // One button is made per entry, named "Wait5", "Wait10", "Wait30" and "Wait60". Each
            // passes its number of seconds to robotWait.
            foreach (int seconds in WaitSeconds)
            {
                WireArgument(ButtonObject(g, "Wait" + seconds), submenu, "robotWait", seconds);
            }
        });
    }
}
