/*
 * Sets up a bake order with three single-choice columns built at start. Containing objects fill
 * both the first column, for what is baked, and the third, for the target container, so every
 * container appears twice. Objects that can bake fill the middle column as tools. When robotBake
 * runs, it needs one choice in every column. It reads the three choices by label text, sends them
 * to the robot object "abe", and closes the menu through RobotOrderMenu; if any column is empty,
 * it only logs a message.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BakeSubmenu : MonoBehaviour
{

    public GameObject togglePrefab;

    void Start()
    {

        // find all objects in the scene
        GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");

        // Column and content names must match the submenu hierarchy, and robotBake looks up the
        // same three Content objects by the same paths.
        GameObject container_content = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
        GameObject tool_content = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;
        GameObject destination_container_content = this.transform.Find("Column3").transform.Find("Viewport").transform.Find("Content3").gameObject;
        
        foreach (GameObject obj in simObjects)
        {
            TagProvider thisObjTags = obj.GetComponent<TagProvider>();
            // A single canContain check feeds two columns, so the baked container and the target
            // container are drawn from the same set of objects.
            if (thisObjTags.canContain)
            {
                // create a toggle with the prefab
                GameObject containerToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, container_content.transform);
                containerToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                containerToggle.name = obj.name + "Toggle";
                containerToggle.GetComponent<Toggle>().group = container_content.GetComponent<ToggleGroup>();

                // This second toggle gets the same name as the one in column 1, but it lives under
                // a different parent and group, so the two choices stay independent.
                GameObject destinationContainerToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, destination_container_content.transform);
                destinationContainerToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                destinationContainerToggle.name = obj.name + "Toggle";
                destinationContainerToggle.GetComponent<Toggle>().group = destination_container_content.GetComponent<ToggleGroup>();
            }

            // An object that can both contain and bake appears in all three columns.
            if (thisObjTags.canBake)
            {
                GameObject toolToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, tool_content.transform);
                toolToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                toolToggle.name = obj.name + "Toggle";
                toolToggle.GetComponent<Toggle>().group = tool_content.GetComponent<ToggleGroup>();
            }
        }
    }

    public void robotBake()
    {
        ToggleGroup container = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
        ToggleGroup tool = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();
        ToggleGroup destinationContainer = this.transform.Find("Column3").transform.Find("Viewport").transform.Find("Content3").gameObject.GetComponent<ToggleGroup>();

        // All three groups must have an active toggle; with any one missing, no order is sent and
        // the menu stays open.
        if (container.AnyTogglesOn() && tool.AnyTogglesOn() && destinationContainer.AnyTogglesOn())
        {
            Toggle containerT = container.GetFirstActiveToggle();
            Toggle toolT = tool.GetFirstActiveToggle();
            Toggle destinationContainerT = destinationContainer.GetFirstActiveToggle();

            // The labels hold scene object names from Start, so the listener receives object names
            // in the order container, tool, target.
            string containerName = containerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
            string toolName = toolT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
            string destinationContainerName = destinationContainerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

            // Call API and close menu
            GameObject.Find("abe").GetComponent<RobotOrderListener>().Bake(containerName, toolName, destinationContainerName);

            // backButton re-shows the order buttons and has the active MenuButton destroy this
            // opened submenu.
            GameObject.Find("RobotOrderUI").GetComponent<RobotOrderMenu>().backButton();
        }
        else
        {
            Debug.Log("Container to be baked, baking tool and target container must all be picked!");
        }
    }
}
