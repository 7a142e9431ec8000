/*
 * Sets up a portion order. At start it lists the objects that can portion as sources in the first
 * column and the objects that can contain as destinations in the second, each column being
 * single-choice through its ToggleGroup. robotPortion reads the chosen source and destination by
 * label text and takes the amount from the AmountPicker child. It sends all three to the robot
 * object "abe" and then closes the menu, or only logs when either column lacks a choice.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PortionSubmenu : MonoBehaviour
{

    public GameObject togglePrefab;

    void Start()
    {

        // find all objects in the scene
        GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");

        GameObject container_content = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
        GameObject destination_container_content = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;

        foreach (GameObject obj in simObjects)
        {
            TagProvider thisObjTags = obj.GetComponent<TagProvider>();
            // Any containing object is a possible destination, so it fills the second column,
            // while the first column holds only portionable sources.
            if (thisObjTags.canContain)
            {
                // create a toggle with the prefab
                GameObject destinationContainerToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, destination_container_content.transform);
                destinationContainerToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                destinationContainerToggle.name = obj.name + "Toggle";
                destinationContainerToggle.GetComponent<Toggle>().group = destination_container_content.GetComponent<ToggleGroup>();
            }

            // An object that can both portion and contain is listed in both columns, so the same
            // object can be chosen as source and destination.
            if (thisObjTags.canPortion)
            {
                GameObject containerToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, container_content.transform);
                containerToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                containerToggle.name = obj.name + "Toggle";
                containerToggle.GetComponent<Toggle>().group = container_content.GetComponent<ToggleGroup>();
            }
        }
    }

    public void robotPortion()
    {
        ToggleGroup container = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
        ToggleGroup destinationContainer = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();
            
        // The amount is read at the moment of the press from the picker under
        // AmountPicker/AmountDisplay, so the value currently shown is what gets ordered.
        AmountPicker amountPickerScript = this.transform.Find("AmountPicker").Find("AmountDisplay").gameObject.GetComponent<AmountPicker>();

        // Both a source and a destination are required before an order is sent.
        if (container.AnyTogglesOn() && destinationContainer.AnyTogglesOn())
        {
            Toggle containerT = container.GetFirstActiveToggle();
            Toggle destinationContainerT = destinationContainer.GetFirstActiveToggle();

            string containerName = containerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
            string destinationContainerName = destinationContainerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

            // Call API and close menu
            GameObject.Find("abe").GetComponent<RobotOrderListener>().Portion(containerName, destinationContainerName, amountPickerScript.currentAmount);

            // Closing goes through RobotOrderMenu, which re-shows the other order buttons and
            // destroys the open submenu.
            GameObject.Find("RobotOrderUI").GetComponent<RobotOrderMenu>().backButton();
        }
        else
        {
            Debug.Log("Start annd Destination container must both be picked!");
        }

    }
}
