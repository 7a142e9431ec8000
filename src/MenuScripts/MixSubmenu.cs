/*
 * Fills two columns of toggles from the tagged scene objects at start. Objects that can contain go
 * in the first column, and objects that can mix go in the second, so an object with both flags
 * appears in both. Each column's toggles join that column's ToggleGroup, which lets only one
 * toggle per column be on. When robotMix runs, it reads the chosen toggle in each column by its
 * label text, sends a mix order to the robot object "abe", and closes the menu through
 * RobotOrderMenu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MixSubmenu : MonoBehaviour
{

    public GameObject togglePrefab;

    void Start()
    {

        // find all objects in the scene
        GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");

        // These paths must match the submenu's child hierarchy, and robotMix looks up the same two
        // Content objects again by the same paths.
        GameObject ingredient_content = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
        GameObject tool_content = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;

        foreach (GameObject obj in simObjects)
        {
            TagProvider thisObjTags = obj.GetComponent<TagProvider>();
            if (thisObjTags.canContain)
            {
                // create a toggle with the prefab
                GameObject ingredientToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, ingredient_content.transform);
                ingredientToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                ingredientToggle.name = obj.name + "Toggle";
                // Joining the column's group makes the choice exclusive, which robotMix relies on
                // when it takes the first active toggle.
                ingredientToggle.GetComponent<Toggle>().group = ingredient_content.GetComponent<ToggleGroup>();
            }

            if (thisObjTags.canMix)
            {
                GameObject toolToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, tool_content.transform);
                toolToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                toolToggle.name = obj.name + "Toggle";
                toolToggle.GetComponent<Toggle>().group = tool_content.GetComponent<ToggleGroup>();
            }
        }
    }

    public void robotMix()
    {
        ToggleGroup container = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
        ToggleGroup tool = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();

        // Both columns need a choice; otherwise no order is sent and the menu stays open with only
        // a log message.
        if (container.AnyTogglesOn() && tool.AnyTogglesOn())
        {
            Toggle containerT = container.GetFirstActiveToggle();
            Toggle toolT = tool.GetFirstActiveToggle();

            // The label text was set to the scene object's name in Start, so the robot listener
            // receives object names.
            string containerName = containerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
            string toolName = toolT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

            // Call API and close menu
            GameObject.Find("abe").GetComponent<RobotOrderListener>().Mix(containerName, toolName);

            // backButton restores the hidden order buttons and asks the still-active MenuButton to
            // destroy the submenu it opened.
            GameObject.Find("RobotOrderUI").GetComponent<RobotOrderMenu>().backButton();
        }
        else
        {
            Debug.Log("Container and tool must both be picked!");
        }

    }
}
