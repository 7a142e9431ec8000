/*
 * Wires the attached button to confirm a temperature order. Only when the affordance menu's
 * current order is "bringToTemperature" and holds at least one part does it send the first part
 * and the AmountPicker's value to the robot as the temperature. The menu is then destroyed; in
 * every other case nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TemperatureConfirmButton : MonoBehaviour
{
    private void Start()
    {
        Button confirmButton = GetComponent<Button>();
        if (confirmButton != null)
        {
            // The listener is added in code, so it runs only if a Button sits on the same object.
            confirmButton.onClick.AddListener(ConfirmTemperature);
        }
    }

    public void ConfirmTemperature()
    {
        GameObject affButtonsMenu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu affMenu = affButtonsMenu.GetComponent<AffordanceMenu>();

        if(affMenu.currentOrder == "bringToTemperature"){
            if (affMenu.orderParts.Count > 0) {
                // The temperature is the AmountPicker's current whole number, read from the scene
                // object "AmountDisplay".
                int temperature = GameObject.Find("AmountDisplay").GetComponent<AmountPicker>().currentAmount;
                GameObject abe = GameObject.Find("abe");

                abe.GetComponent<RobotOrderListener>().BringToTemperature(affMenu.orderParts[0], temperature);
                affMenu.destroyMenu();
            }
        }
    }
}
