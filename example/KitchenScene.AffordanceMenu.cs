// The host's part: the affordance menu, the new affordance UI and their button prefabs, wired as Unity's inspector would.
using System;
using System.Linq;
using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;

public static partial class KitchenScene
{
    /// <summary>
    /// This is the method name appended as the last call of most menu buttons.
    /// </summary>
    const string Passthrough = "makeMenuRayPassthrough";

    // The AffordanceMenu's button prefabs: its field, the button script, and what the button's onClick calls in order:
    // the script's first step for that role, then the filter that shows the objects that fit the next part (for a
    // forward button the second argument of its RobotOrderListener call in completeCurrentOrder, for a reverse one
    // the first), then the menu's ray passthrough.
    static readonly (string field, Type script, string calls)[] MenuButtons =
    {
        ("fetchButton", typeof(FetchButton), "robotFetch"),
        ("substituteButton", typeof(SubstituteButton), "robotSubstitute"),
        ("transferButton", typeof(TransferButton), "transferFirstStep deactivateNotTransferable " + Passthrough),
        ("transferReverseButton", typeof(TransferButton), "transferReverseFirstStep deactivateNotTransferable " + Passthrough),
        ("mixButton", typeof(MixButton), "mixFirstStep deactivateNotMixTools " + Passthrough),
        ("mixReverseButton", typeof(MixButton), "mixReverseFirstStep deactivateNotMixContainer " + Passthrough),
        ("sprinkleButton", typeof(SprinkleButton), "sprinkleFirstStep deactivateNotShaker " + Passthrough),
        ("sprinkleReverseButton", typeof(SprinkleButton), "sprinkleReverseFirstStep deactivateNotSprinklable " + Passthrough),
        ("lineButton", typeof(LineButton), "lineFirstStep deactivateNotLining " + Passthrough),
        ("lineReverseButton", typeof(LineButton), "lineReverseFirstStep deactivateNotLineContainer " + Passthrough),
        ("shapeButton", typeof(ShapeButton), "shapeFirstStep deactivateNotContainer " + Passthrough),
        ("shapeReverseButton", typeof(ShapeButton), "shapeReverseFirstStep deactivateNotContainer " + Passthrough),
        ("portionButton", typeof(PortionButton), "portionFirstStep deactivateNotPortionTarget addAmountPicker " + Passthrough),
        ("portionReverseButton", typeof(PortionButton), "portionReverseFirstStep deactivateNotPortionable addAmountPicker " + Passthrough),
        ("bakeContainerButton", typeof(BakeButton), "bakeContainerFirstStep deactivateNotTargetNotOven " + Passthrough),
        ("bakeOvenButton", typeof(BakeButton), "bakeOvenFirstStep deactivateNotTargetNotContainer " + Passthrough),
        ("bakeTargetButton", typeof(BakeButton), "bakeTargetFirstStep deactivateNotContainerNotOven " + Passthrough),
        ("fryContainerButton", typeof(FryButton), "fryContainerFirstStep deactivateNotTargetNotStove " + Passthrough),
        ("fryStoveButton", typeof(FryButton), "fryStoveFirstStep deactivateNotTargetNotContainer " + Passthrough),
        ("fryTargetButton", typeof(FryButton), "fryTargetFirstStep deactivateNotContainerNotStove " + Passthrough),
        ("beatButton", typeof(BeatButton), "beatFirstStep deactivateNotBeatTools " + Passthrough),
        ("beatReverseButton", typeof(BeatButton), "beatReverseFirstStep deactivateNotBeatContainer " + Passthrough),
        ("bringToTemperatureButton", typeof(BringToTemperatureButton), "bringToTemperatureFirstStep deactivateNotTemperatureAdjustable"),
        ("coverButton", typeof(CoverButton), "coverFirstStep deactivateNotCovers " + Passthrough),
        ("coverReverseButton", typeof(CoverButton), "coverReverseFirstStep deactivateNotCoverables " + Passthrough),
        ("cutButton", typeof(CutButton), "cutFirstStep deactivateNotCuttingTools " + Passthrough),
        ("cutReverseButton", typeof(CutButton), "cutReverseFirstStep deactivateNotCuttableObjects " + Passthrough),
        ("flattenButton", typeof(FlattenButton), "flattenFirstStep deactivateNotFlatteningTools " + Passthrough),
        ("flattenReverseButton", typeof(FlattenButton), "flattenReverseFirstStep deactivateNotFlattenableObjects " + Passthrough),
        ("flourButton", typeof(FlourButton), "flourFirstStep deactivateNotFlourSources " + Passthrough),
        ("flourReverseButton", typeof(FlourButton), "flourReverseFirstStep deactivateNotFlourContainers " + Passthrough),
        ("greaseButton", typeof(GreaseButton), "greaseFirstStep deactivateNotGreaseTools " + Passthrough),
        ("greaseReverseButton", typeof(GreaseButton), "greaseReverseFirstStep deactivateNotGreaseContainer " + Passthrough),
        ("grindButton", typeof(GrindButton), "grindFirstStep deactivateNotGrindingTools " + Passthrough),
        ("grindReverseButton", typeof(GrindButton), "grindReverseFirstStep deactivateNotGrindableContainer " + Passthrough),
        ("mashButton", typeof(MashButton), "mashFirstStep deactivateNotMashTools " + Passthrough),
        ("mashReverseButton", typeof(MashButton), "mashReverseFirstStep deactivateNotMashIngredients " + Passthrough),
        ("meltButton", typeof(MeltButton), "meltFirstStep deactivateNotMeltTools " + Passthrough),
        ("meltReverseButton", typeof(MeltButton), "meltReverseFirstStep deactivateNotMeltContainers " + Passthrough),
        ("mingleButton", typeof(MingleButton), "mingleFirstStep deactivateNotMingleTools " + Passthrough),
        ("mingleReverseButton", typeof(MingleButton), "mingleReverseFirstStep deactivateNotMingleContainer " + Passthrough),
        ("peelButton", typeof(PeelButton), "peelFirstStep deactivateNotPeelingTools " + Passthrough),
        ("peelReverseButton", typeof(PeelButton), "peelReverseFirstStep deactivateNotPeelableItems " + Passthrough),
        ("preheatOvenButton", typeof(PreheatOvenButton), "preheatOven"),
        ("refrigerateButton", typeof(RefrigerateButton), "refrigerateFirstStep deactivateNotRefrigerator " + Passthrough),
        ("refrigerateReverseButton", typeof(RefrigerateButton), "refrigerateReverseFirstStep deactivateNotRefrigerateContainers " + Passthrough),
        ("seedButton", typeof(SeedButton), "seedFirstStep deactivateNotSeedingTools " + Passthrough),
        ("seedReverseButton", typeof(SeedButton), "seedReverseFirstStep deactivateNotSeedableObjects " + Passthrough),
        ("uncoverButton", typeof(UncoverButton), "uncoverFirstStep"),
        ("washButton", typeof(WashButton), "washFirstStep"),
    };

    /// <summary>
    /// Builds the hidden affordance menu with one button prefab per MenuButtons entry, its amount
    /// picker, the new affordance UI and the RayCastManager. PlayerController must already be among
    /// the roots with RayInteractors on both hands, otherwise the last step fails.
    /// </summary>
    static void BuildAffordanceMenu()
    {
        // DynamicUIManager reaches the menu through "AffordanceMenuHolder" and then its child
        // "AffordanceMenu", so both names must stay as they are.
        GameObject menuObject = Child(Root("AffordanceMenuHolder"), "AffordanceMenu");
        menuObject.SetActive(false);
        AffordanceMenu menu = Add<AffordanceMenu>(menuObject);
        foreach (var (field, script, calls) in MenuButtons)
        {
            // Each field receives its prefab; the calls text becomes the ordered list of onClick
            // method names.
            Set(menu, field, MenuButtonPrefab(field, script, calls.Split(' ')));
        }
        // The RayInteractable on CanvasWrapper is what lets a ray point at the menu.
        Add<RayInteractable>(Child(menuObject, "CanvasWrapper"));
        // Only the AffordanceUI object is needed here; nothing is attached to it.
        Child(menuObject, "CanvasWrapper/AffordanceUI");

        // The amount picker: AmountPicker.updateAmountText finds "Amount Indicator" whenever the picker is in use
        GameObject amountWrapper = Child(menuObject, "AmountWrapper");
        // The amount picker starts hidden, and so do the amount screen and the information panel
        // below.
        amountWrapper.SetActive(false);
        Text(amountWrapper, "Amount Indicator");
        AmountPickerObject(amountWrapper);

        // The new affordance UI: the screen the menu's buttons are mirrored on, the amount screen (with the
        // temperature confirm button, re-activated with it) and the information panel
        GameObject uiObject = Root("New Affordance UI Manager");
        NewUIManager ui = Add<NewUIManager>(uiObject);
        GameObject screen = Child(uiObject, "Affordance Screen");
        // DynamicUIManager instantiates this prefab and adds its listener to the Button on the
        // copy's root, so the Button must sit on the prefab's root object.
        Add<DynamicUIManager>(screen).affordanceButtonPrefab = PlayerLoop.Prefab("AffordanceScreenButton", g =>
        {
            Text(g, "ButtonText");
            Add<Button>(g);
        });
        ui.affordanceScreen = screen;
        ui.amountScreen = Child(uiObject, "Amount Screen");
        ui.amountScreen.SetActive(false);
        Button confirm = ButtonObject(ui.amountScreen, "TemperatureConfirm");
        Add<TemperatureConfirmButton>(confirm.gameObject); // its Start wires its onClick
        ui.informationPanel = Child(uiObject, "Information Panel");
        ui.informationPanel.SetActive(false);

        // The PlayerController root must be built before this method runs; a null player makes the
        // next statement throw.
        GameObject player = roots.Find(r => r.name == "PlayerController");
        // The list holds the right hand's RayInteractor first and then the left one's. Each hand
        // at OVRCameraRig/TrackingSpace/<hand> must carry a RayInteractor.
        Add<RayCastManager>(Root("RayCastManager")).rayInteractors =
            new[] { "RightHand", "LeftHand" }.Select(h => player.transform.Find("OVRCameraRig/TrackingSpace/" + h).GetComponent<RayInteractor>()).ToList();
    }

    // A button prefab: Button, the button script and its label; onClick calls the script's methods in order
    static GameObject MenuButtonPrefab(string field, Type script, string[] calls)
    {
        // The field name gets an upper-case first letter for the prefab name:
        // "bakeContainerButton" becomes "BakeContainerButton". The label below drops "Button" and
        // becomes "BakeContainer".
        string name = char.ToUpperInvariant(field[0]) + field.Substring(1);
        return PlayerLoop.Prefab(name, g =>
        {
            Button button = Add<Button>(g);
            Component component = g.AddComponent(script);
            Text(g, "ButtonText", name.Replace("Button", ""));
            foreach (string call in calls)
            {
                // Listeners are added in the order of the calls text: the first step, then the
                // filter, then the amount picker where there is one, then the passthrough.
                Wire(button.onClick, component, call);
            }
        });
    }
}
