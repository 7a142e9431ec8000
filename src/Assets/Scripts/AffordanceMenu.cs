/*
 * Builds and tears down a menu of action buttons and turns a finished selection into a command for
 * a robot. Each add method creates one button prefab under CanvasWrapper/AffordanceUI, gives it an
 * object name, records it in currentButtons and asks the DynamicUIManager on "Affordance Screen"
 * to add a button at a fixed index. currentOrder and orderParts are public and are only reset in
 * this class, so they must be set before completeCurrentOrder runs. That method maps the order
 * name onto a RobotOrderListener call on the object named "abe", swapping or reordering the parts
 * for reverse and three-role orders. It then calls destroyMenu, which clears all menu state, hides
 * the menu and amount picker, and restores ray interaction and highlights on objects tagged
 * "simObject".
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// State persists between calls: currentButtons tracks the spawned buttons, and currentOrder with
/// orderParts describes the order being built. resetMenu and destroyMenu are the only methods here
/// that empty that state.
/// </summary>
public class AffordanceMenu : MonoBehaviour
{
    // button objects to instantiate in this affordance
    public GameObject fetchButton;
    /// <summary>
    /// Most actions have a plain prefab and a Reverse prefab, and each pair shares one button
    /// component type (both transfer prefabs get a TransferButton). Only the prefab tells the two
    /// apart.
    /// </summary>
    public GameObject substituteButton;
    public GameObject transferButton;
    public GameObject transferReverseButton;
    public GameObject mixButton;
    public GameObject mixReverseButton;
    public GameObject sprinkleButton;
    public GameObject sprinkleReverseButton;
    public GameObject lineButton;
    public GameObject lineReverseButton;
    public GameObject shapeButton;
    public GameObject shapeReverseButton;
    public GameObject moveButton;
    public GameObject portionButton;
    public GameObject portionReverseButton;
    /// <summary>
    /// Bake and fry each use three prefabs, one per role, and all three carry the same component
    /// (BakeButton or FryButton).
    /// </summary>
    public GameObject bakeOvenButton;
    public GameObject bakeTargetButton;
    public GameObject bakeContainerButton;
    public GameObject boilButton;
    public GameObject beatButton;
    public GameObject beatReverseButton;
    public GameObject bringToTemperatureButton;
    public GameObject coverButton;
    public GameObject cutButton;
    public GameObject crackButton;
    public GameObject dipButton;
    public GameObject drainButton;
    public GameObject flattenButton;
    public GameObject flattenReverseButton;
    public GameObject flourButton;
    public GameObject flourReverseButton;
    public GameObject fryContainerButton;
    public GameObject fryStoveButton;
    public GameObject fryTargetButton;
    public GameObject grindButton;
    public GameObject grindReverseButton;
    public GameObject mashButton;
    public GameObject mashReverseButton;
    public GameObject meltButton;
    public GameObject meltReverseButton;
    public GameObject mingleButton;
    public GameObject mingleReverseButton;
    public GameObject peelButton;
    public GameObject peelReverseButton;
    public GameObject preheatOvenButton;
    public GameObject refrigerateButton;
    public GameObject refrigerateReverseButton;
    public GameObject seedButton;
    public GameObject seedReverseButton;
    public GameObject separateEggsButton;
    public GameObject shakeButton;
    public GameObject siftButton;
    public GameObject spreadButton;
    public GameObject uncoverButton;
    public GameObject washButton;
    public GameObject cutReverseButton;
    public GameObject coverReverseButton;
    public GameObject greaseButton;
    public GameObject greaseReverseButton;

    /// <summary>
    /// Every button created by an add method is appended here so that resetMenu and destroyMenu can
    /// destroy it. An object that is created elsewhere and never added to this list survives a
    /// reset.
    /// </summary>
    public List<GameObject> currentButtons;

    // vars associated with UI to tell receptacles what to do
    public int orderPartsGiven;
    /// <summary>
    /// These are the positional arguments of the order. completeCurrentOrder reads indices 0 and 1
    /// for two-part orders, and also index 2 for bake, fry and wash. The list must hold that many
    /// entries, or indexing throws ArgumentOutOfRangeException.
    /// </summary>
    public List<string> orderParts;
    /// <summary>
    /// resetMenu and destroyMenu zero this together with orderPartsGiven.
    /// </summary>
    public int partsNeededForCurrentOrder;
    /// <summary>
    /// Selects the case in completeCurrentOrder. An empty or unrecognised value matches no case, so
    /// no robot call is made, but the menu is still destroyed.
    /// </summary>
    public string currentOrder;

    /// <summary>
    /// Sends the assembled order to the RobotOrderListener on the scene object named "abe", which
    /// is looked up by name in every case. It then always tears the menu down through destroyMenu,
    /// so orderParts and currentOrder are cleared only after the robot call has received their
    /// values.
    /// </summary>
    public void completeCurrentOrder()
    {
        // Matching is by exact, case-sensitive string. If no active object named "abe" exists,
        // GameObject.Find returns null and the GetComponent call in the chosen case throws before
        // destroyMenu is reached.
        switch (currentOrder)
        {
            // A plain case passes the parts in the order they were given, and its Reverse twin
            // swaps them. With orderParts ["A","B"], "transfer" calls Transfer("A","B") and
            // "transferReverse" calls Transfer("B","A"). The same pattern holds for every two-part
            // pair below.
            case "transfer":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Transfer(orderParts[0], orderParts[1]);
                break;

            case "transferReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Transfer(orderParts[1], orderParts[0]);
                break;

            case "mix":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mix(orderParts[0], orderParts[1]);
                break;

            case "mixReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mix(orderParts[1], orderParts[0]);
                break;

            case "sprinkle":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Sprinkle(orderParts[0], orderParts[1]);
                break;

            case "sprinkleReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Sprinkle(orderParts[1], orderParts[0]);
                break;

            case "line":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Line(orderParts[0], orderParts[1]);
                break;

            case "lineReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Line(orderParts[1], orderParts[0]);
                break;

            case "shape":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Shape(orderParts[0], orderParts[1]);
                break;

            case "shapeReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Shape(orderParts[1], orderParts[0]);
                break;

            case "portion":
                // The amount comes from the AmountPicker under this object's AmountWrapper, so its
                // value must be chosen before the order completes. transform.Find also reaches
                // inactive children, so the lookup works even while the wrapper is hidden.
                int portionAmount = transform.Find("AmountWrapper").Find("AmountPicker").Find("AmountDisplay").gameObject.GetComponent<AmountPicker>().currentAmount;
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Portion(orderParts[0], orderParts[1],portionAmount);
                break;

            // Uses the same amount lookup as "portion"; only the two parts swap.
            case "portionReverse":
                int portionReverseAmount = transform.Find("AmountWrapper").Find("AmountPicker").Find("AmountDisplay").gameObject.GetComponent<AmountPicker>().currentAmount;
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Portion(orderParts[1], orderParts[0], portionReverseAmount);
                break;

            // Read each case name as the order in which the three roles were picked. Every bake
            // case reorders the parts so Bake always receives container, oven, target. For
            // example, "bakeOvenTargetContainer" with parts [oven, target, container] calls
            // Bake(parts[2], parts[0], parts[1]).
            case "bakeContainerOvenTarget":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[0], orderParts[1], orderParts[2]);
                break;
                
            case "bakeContainerTargetOven":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[0], orderParts[2], orderParts[1]);
                break;

            case "bakeOvenContainerTarget":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[1], orderParts[0], orderParts[2]);
                break;

            case "bakeOvenTargetContainer":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[2], orderParts[0], orderParts[1]);
                break;

            case "bakeTargetOvenContainer":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[2], orderParts[1], orderParts[0]);
                break;
                
            case "bakeTargetContainerOven":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(orderParts[1], orderParts[2], orderParts[0]);
                break;

            // Cut and the pairs after it follow the plain/Reverse swap shown for transfer.
            case "cut":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Cut(orderParts[0], orderParts[1]);
                break;
            
            case "cutReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Cut(orderParts[1], orderParts[0]);
                break;

            case "beat":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Beat(orderParts[0], orderParts[1]);
                break;
            
            case "beatReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Beat(orderParts[1], orderParts[0]);
                break;

            case "cover":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Cover(orderParts[0], orderParts[1]);
                break;
            
            case "coverReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Cover(orderParts[1], orderParts[0]);
                break;

            case "flatten":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Flatten(orderParts[0], orderParts[1]);
                break;
            
            case "flattenReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Flatten(orderParts[1], orderParts[0]);
                break;

            case "flour":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Flour(orderParts[0], orderParts[1]);
                break;
            
            case "flourReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Flour(orderParts[1], orderParts[0]);
                break;

            // Fry follows the bake scheme with a stove in place of the oven, so every case
            // reorders the parts into container, stove, target. For example,
            // "fryTargetContainerStove" with [target, container, stove] calls Fry(parts[1],
            // parts[2], parts[0]).
            case "fryContainerStoveTarget":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[0], orderParts[1], orderParts[2]);
                break;
                
            case "fryContainerTargetStove":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[0], orderParts[2], orderParts[1]);
                break;

            case "fryStoveContainerTarget":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[1], orderParts[0], orderParts[2]);
                break;

            case "fryStoveTargetContainer":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[2], orderParts[0], orderParts[1]);
                break;

            case "fryTargetStoveContainer":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[2], orderParts[1], orderParts[0]);
                break;
                
            case "fryTargetContainerStove":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Fry(orderParts[1], orderParts[2], orderParts[0]);
                break;

            case "grease":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Grease(orderParts[0], orderParts[1]);
                break;
            
            case "greaseReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Grease(orderParts[1], orderParts[0]);
                break;

            case "grind":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Grind(orderParts[0], orderParts[1]);
                break;
            
            case "grindReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Grind(orderParts[1], orderParts[0]);
                break;

            case "mash":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mash(orderParts[0], orderParts[1]);
                break;
            
            case "mashReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mash(orderParts[1], orderParts[0]);
                break;

            case "melt":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Melt(orderParts[0], orderParts[1]);
                break;
            
            case "meltReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Melt(orderParts[1], orderParts[0]);
                break;

            case "mingle":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mingle(orderParts[0], orderParts[1]);
                break;
            
            case "mingleReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Mingle(orderParts[1], orderParts[0]);
                break;

            case "peel":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Peel(orderParts[0], orderParts[1]);
                break;

            case "peelReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Peel(orderParts[1], orderParts[0]);
                break;

            case "refrigerate":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Refrigerate(orderParts[0], orderParts[1]);
                break;
            
            case "refrigerateReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Refrigerate(orderParts[1], orderParts[0]);
                break;

            case "seed":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Seed(orderParts[0], orderParts[1]);
                break;

            case "seedReverse":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Seed(orderParts[1], orderParts[0]);
                break;

            // Uncover takes a single part, so only index 0 has to exist.
            case "uncover":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Uncover(orderParts[0]);
                break;

            // Wash has only one case. It passes the second part first, then the first and third,
            // so three parts are required.
            case "wash":
                GameObject.Find("abe").GetComponent<RobotOrderListener>().Wash(orderParts[1], orderParts[0], orderParts[2]);
                break;


        }

        // Runs whether or not any case matched.
        destroyMenu();
    }

    /// <summary>
    /// Re-enables RayInteractable on each active object tagged "simObject". FindGameObjectsWithTag
    /// returns only active objects, so any that are inactive at this moment keep their current
    /// state.
    /// </summary>
    public void reactivateRaycastClick()
    {
        // reactivate ray interact adding to all objects
        foreach(GameObject obj in GameObject.FindGameObjectsWithTag("simObject"))
        {
            // The exact name "floor" is skipped, so its RayInteractable is left as it was.
            if (obj.name != "floor")
            {
                Oculus.Interaction.RayInteractable rayInteractable = obj.GetComponent<Oculus.Interaction.RayInteractable>();

                // Objects without the component are passed over.
                if (rayInteractable != null)
                {
                    rayInteractable.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// On each active "simObject", turns off the AffordanceHighlighter highlight and re-enables the
    /// RobotHighlighter component. An object may have either component, both or neither, and each
    /// is checked separately.
    /// </summary>
    public void deactivateHighlights()
    {
        
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("simObject"))
        {
            AffordanceHighlighter highlightScript = obj.GetComponent<AffordanceHighlighter>();
            if (highlightScript != null)
            {
                highlightScript.ToggleHighlight(false);
            }
            RobotHighlighter RobotHighlightScript = obj.GetComponent<RobotHighlighter>();
            // this is to see if the obj is a robot

            if (RobotHighlightScript != null)
            {
                // This method only ever enables a RobotHighlighter; it never disables one.
                RobotHighlightScript.enabled = true;
            }

        }
    }

    /// <summary>
    /// Disables ray interaction on the menu's CanvasWrapper, found by path from
    /// AffordanceMenuHolder. destroyMenu turns it back on, so without a later destroyMenu the
    /// canvas stays unclickable.
    /// </summary>
    public void makeMenuRayPassthrough()
    {
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<Oculus.Interaction.RayInteractable>().enabled = false;
    }

    /// <summary>
    /// Order matters here. AmountWrapper is activated first because GameObject.Find returns only
    /// active objects, and the Find("AmountDisplay") on the next line would not find it while the
    /// wrapper is hidden.
    /// </summary>
    public void addAmountPickerToMenu()
    {
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("AmountWrapper").gameObject.SetActive(true);
        // The leading space is part of the unit string itself.
        GameObject.Find("AmountDisplay").GetComponent<AmountPicker>().unit = " g";
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().ActivateAmountScreen();
        GameObject.Find("TemperatureConfirm").gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same activation order as addAmountPickerToMenu but with a Celsius suffix. It does
    /// not touch TemperatureConfirm, which keeps whatever state it had.
    /// </summary>
    public void addTemperaturePickerToMenu()
    {
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("AmountWrapper").gameObject.SetActive(true);
        GameObject.Find("AmountDisplay").GetComponent<AmountPicker>().unit = " °C";
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().ActivateAmountScreen();
    }

    /// <summary>
    /// Hides the wrapper through transform.Find, which reaches inactive children, and tells
    /// NewUIManager to drop its amount screen. The unit on AmountPicker stays as it was last set.
    /// </summary>
    public void removeAmountPickerFromMenu()
    {
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("AmountWrapper").gameObject.SetActive(false);
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().DeactivateAmountScreen();
    }

    /// <summary>
    /// Every add method has this shape: instantiate the prefab as a child of
    /// CanvasWrapper/AffordanceUI under this object, give its button component the object name,
    /// record it in currentButtons, then ask the DynamicUIManager to instantiate a button at a
    /// fixed index. The three bake roles use 15, 16 and 17.
    /// </summary>
    public void addBakeOvenToMenu(string objectName)
    {
        GameObject newButton = Instantiate(bakeOvenButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BakeButton>().itemName = objectName;
        currentButtons.Add(newButton);

        // The index is written by hand for each button kind and is not derived from the prefab.
        // Moving one kind to another slot means editing this number.
        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(15);
    }

    public void addBakeTargetToMenu(string objectName)
    {
        GameObject newButton = Instantiate(bakeTargetButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BakeButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(16);
    }

    public void addBakeContainerToMenu(string objectName)
    {
        GameObject newButton = Instantiate(bakeContainerButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BakeButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(17);
    }

    /// <summary>
    /// Fetch uses index 0 and substitute uses 1.
    /// </summary>
    public void addFetchToMenu(string objectName)
    {
        GameObject newButton = Instantiate(fetchButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FetchButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(0);
    }

    public void addTransferToMenu(string objectName)
    {
        GameObject newButton = Instantiate(transferButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<TransferButton>().itemName = objectName;
        currentButtons.Add(newButton);

        // Transfer and its reverse take neighbouring indices 2 and 3, as do mix, sprinkle, line,
        // shape and portion up to 14. The later actions put their reverse variants in a separate
        // range from 44 upward.
        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(2);
    }

    public void addTransferReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(transferReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<TransferButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(3);
    }

    public void addMixToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mixButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MixButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(4);
    }

    public void addMixReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mixReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MixButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(5);
    }

    public void addSprinkleToMenu(string objectName)
    {
        GameObject newButton = Instantiate(sprinkleButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<SprinkleButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(6);
    }

    public void addSprinkleReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(sprinkleReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<SprinkleButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(7);
    }

    public void addLineToMenu(string objectName)
    {
        GameObject newButton = Instantiate(lineButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<LineButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(8);
    }

    public void addLineReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(lineReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<LineButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(9);
    }

    public void addShapeToMenu(string objectName)
    {
        GameObject newButton = Instantiate(shapeButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<ShapeButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(10);
    }

    public void addShapeReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(shapeReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<ShapeButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(11);
    }

    /// <summary>
    /// This is the only add method without a parameter. The move button gets no item name, just the
    /// instance and index 12.
    /// </summary>
    public void addMoveToMenu()
    {
        GameObject newButton = Instantiate(moveButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(12);
    }

    public void addPortionToMenu(string objectName)
    {
        GameObject newButton = Instantiate(portionButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<PortionButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(13);
    }

    public void addPortionReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(portionReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<PortionButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(14);
    }

    public void addSubstituteToMenu(string objectName)
    {
        GameObject newButton = Instantiate(substituteButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<SubstituteButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(1);
    }

    public void addBeatToMenu(string objectName)
    {
        GameObject newButton = Instantiate(beatButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BeatButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(19);
    }

    public void addBeatReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(beatReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BeatButton>().itemName = objectName;
        currentButtons.Add(newButton);

        // beatReverse uses 45, far from beat's 19, like the other later reverse variants.
        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(45);
    }

    public void addBringToTemperatureToMenu(string objectName)
    {
        GameObject newButton = Instantiate(bringToTemperatureButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<BringToTemperatureButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(20);
    }

    public void addCutToMenu(string objectName)
    {
        GameObject newButton = Instantiate(cutButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<CutButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(22);
    }

    public void addCutReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(cutReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<CutButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(44);
    }

    public void addFlattenToMenu (string objectName)
    {
        GameObject newButton = Instantiate(flattenButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FlattenButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(26);
    }

    public void addFlattenReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(flattenReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FlattenButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(47);
    }

    public void addFlourToMenu(string objectName)
    {
        GameObject newButton = Instantiate(flourButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FlourButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(27);
    }

    public void addFlourReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(flourReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FlourButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(48);
    }

    /// <summary>
    /// The fry container and target use 49 and 50, while the stove uses 28.
    /// </summary>
    public void addFryContainerToMenu(string objectName)
    {
        GameObject newButton = Instantiate(fryContainerButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FryButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(49);
    }

    public void addFryStoveToMenu(string objectName)
    {
        GameObject newButton = Instantiate(fryStoveButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FryButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(28);
    }

    public void addFryTargetToMenu(string objectName)
    {
        GameObject newButton = Instantiate(fryTargetButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<FryButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(50);
    }

    public void addCoverToMenu(string objectName)
    {
        GameObject newButton = Instantiate(coverButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<CoverButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(21);
    }

    public void addCoverReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(coverReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<CoverButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(46);
    }

    public void addGreaseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(greaseButton,  transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<GreaseButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(29);
    }

    public void addGreaseReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(greaseReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<GreaseButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(51);
    }

    public void addGrindToMenu(string objectName)
    {
        GameObject newButton = Instantiate(grindButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<GrindButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(30);
    }

    public void addGrindReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(grindReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<GrindButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(52);
    }

    public void addMashToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mashButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MashButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(31);
    }

    public void addMashReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mashReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MashButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(53);
    }

    public void addMeltToMenu(string objectName)
    {
        GameObject newButton = Instantiate(meltButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MeltButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(32);
    }

    public void addMeltReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(meltReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MeltButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(54);
    }

    public void addMingleToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mingleButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MingleButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(33);
    }

    public void addMingleReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(mingleReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<MingleButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(55);
    }

    public void addPeelToMenu(string objectName)
    {
        GameObject newButton = Instantiate(peelButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<PeelButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(34);
    }

    public void addPeelReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(peelReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<PeelButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(56);
    }

    public void addRefrigerateToMenu(string objectName)
    {
        GameObject newButton = Instantiate(refrigerateButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<RefrigerateButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(36);
    }

    public void addRefrigerateReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(refrigerateReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<RefrigerateButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(57);
    }

    public void addSeedToMenu(string objectName)
    {
        GameObject newButton = Instantiate(seedButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<SeedButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(37);
    }

    public void addSeedReverseToMenu(string objectName)
    {
        GameObject newButton = Instantiate(seedReverseButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<SeedButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(58);
    }

    /// <summary>
    /// Clears the buttons and order state but, unlike destroyMenu, leaves the menu active and
    /// touches no other scene objects. This lets a new selection start while the menu stays open.
    /// </summary>
    public void resetMenu()
    {
        foreach (var button in currentButtons)
        {
            // Unity defers Destroy to the end of the frame, so the buttons still exist for the
            // rest of this frame. The list is cleared only after the loop because removing entries
            // inside a foreach would throw.
            Destroy(button);
        }
        currentButtons.Clear();

        // A new list is assigned rather than clearing the old one, so any code holding the
        // previous list keeps its contents.
        orderParts = new List<string>();

        orderPartsGiven = 0;
        partsNeededForCurrentOrder = 0;
        currentOrder = "";
    }

    /// <summary>
    /// Performs the full teardown. It repeats resetMenu's clearing, then hides this object and the
    /// amount picker, restores ray interaction and highlights on scene objects, re-enables the menu
    /// canvas's RayInteractable and closes the NewUIManager UI. completeCurrentOrder always ends
    /// here.
    /// </summary>
    public void destroyMenu()
    {
        foreach(var button in currentButtons)
        {
            Destroy(button);
        }
        currentButtons.Clear();

        orderParts = new List<string>();

        // These two counters are only ever zeroed in this class.
        orderPartsGiven = 0;
        partsNeededForCurrentOrder = 0;
        currentOrder = "";

        // The later path lookups go through GameObject.Find on AffordanceMenuHolder and then
        // transform.Find, which reaches inactive children. They do not depend on this object
        // staying active, provided the holder itself is.
        gameObject.SetActive(false);
        removeAmountPickerFromMenu();

        // reactivate ray interact adding to all objects
        reactivateRaycastClick();
        deactivateHighlights();
        // Undoes makeMenuRayPassthrough. It runs every time, even if passthrough was never set.
        GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper").gameObject.GetComponent<Oculus.Interaction.RayInteractable>().enabled = true;
        GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().CloseUI();
    }

    /// <summary>
    /// Preheat uses index 35 and has no reverse variant.
    /// </summary>
    public void addPreheatOvenToMenu(string objectName)
    {
        GameObject newButton = Instantiate(preheatOvenButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<PreheatOvenButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(35);
    }

    public void addUncoverToMenu(string objectName)
    {
        GameObject newButton = Instantiate(uncoverButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<UncoverButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(42);
    }

    /// <summary>
    /// The wash button carries one object name, while the wash order in completeCurrentOrder
    /// consumes three parts.
    /// </summary>
    public void addWashToMenu(string objectName)
    {
        GameObject newButton = Instantiate(washButton, transform.Find("CanvasWrapper").Find("AffordanceUI"));
        newButton.GetComponent<WashButton>().itemName = objectName;
        currentButtons.Add(newButton);

        GameObject.Find("Affordance Screen").GetComponent<DynamicUIManager>().InstantiateButtonAtIndex(43);
    }
}
