    /*
     * Starts a one-part bringToTemperature order and adds a temperature picker to the menu.
     * deactivateNotTemperatureAdjustable separately highlights every container other than this
     * button's item and disables ray interaction on all remaining tagged objects that have a
     * TagProvider.
     */
    using UnityEngine;
    using UnityEngine.UI;

public class BringToTemperatureButton : AffButton
{
    public void deactivateNotTemperatureAdjustable()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("simObject");

        foreach (GameObject x in objects)
        {
            TagProvider tp = x.GetComponent<TagProvider>();

            if (tp != null)
            {
                // We only want to activate containers
                if (tp.canContain && x.name != itemName)
                {
                    // canContain alone decides the match, so graspable and non-graspable
                    // containers are both highlighted.
                    RobotHighlighter hltr = x.GetComponent<RobotHighlighter>();
                    if (hltr != null) hltr.enabled = false;
                    x.GetComponent<AffordanceHighlighter>().ToggleHighlight(true);
                }
                else
                {
                    Oculus.Interaction.RayInteractable ri = x.GetComponent<Oculus.Interaction.RayInteractable>();
                    if (ri != null) ri.enabled = false;
                }
            }
        }
    }

    public void bringToTemperatureFirstStep()
    {
        AffordanceMenu am = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        // One part is enough, so the order's parts are filled once itemName is added; the
        // temperature is chosen through the picker below.
        am.partsNeededForCurrentOrder = 1;
        am.currentOrder = "bringToTemperature";
        am.orderParts.Add(itemName);
        // This should generate the temperature picker UI panel and the button
        am.addTemperaturePickerToMenu();
        // This runs after addTemperaturePickerToMenu. GameObject.Find returns only active objects,
        // so TemperatureConfirm must be active in the scene when this line runs.
        GameObject.Find("TemperatureConfirm").SetActive(true);
    }
}
