/*
 * Sets up a lining order from two single-choice columns built at start. Containing objects are
 * listed in the first column, and objects that can line are listed in the second. When robotLine
 * runs, it reads the chosen container and lining by their label text and sends both to the robot
 * object "abe". It then closes the menu through RobotOrderMenu, or only logs when either column
 * has no choice.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LineSubmenu : MonoBehaviour
{

    public GameObject togglePrefab;

    void Start()
    {

        // find all objects in the scene
        GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");

        // These paths must match the submenu hierarchy, because robotLine finds the same Content
        // objects again by the same paths.
        GameObject container_content = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
        GameObject lining_content = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;

        foreach (GameObject obj in simObjects)
        {
            TagProvider thisObjTags = obj.GetComponent<TagProvider>();
            // Every containing object is offered as something to line, whatever its other flags.
            if (thisObjTags.canContain)
            {
                // create a toggle with the prefab
                GameObject containerToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, container_content.transform);
                containerToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                containerToggle.name = obj.name + "Toggle";
                containerToggle.GetComponent<Toggle>().group = container_content.GetComponent<ToggleGroup>();
            }

            // An object with both canContain and canLine is listed in both columns.
            if (thisObjTags.canLine)
            {
                GameObject liningToggle = Instantiate(togglePrefab, this.transform.position, this.transform.rotation, lining_content.transform);
                liningToggle.transform.Find("Label").gameObject.GetComponent<Text>().text = obj.name;
                liningToggle.name = obj.name + "Toggle";
                liningToggle.GetComponent<Toggle>().group = lining_content.GetComponent<ToggleGroup>();
            }
        }
    }

    public void robotLine()
    {
        ToggleGroup container = this.transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
        ToggleGroup lining = this.transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();

        // A choice in both columns is required; without it, nothing is sent to the robot.
        if (container.AnyTogglesOn() && lining.AnyTogglesOn())
        {
            Toggle containerT = container.GetFirstActiveToggle();
            Toggle liningT = lining.GetFirstActiveToggle();

            // The label text is the scene object's name as set in Start, and it is passed
            // unchanged to the listener.
            string containerName = containerT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
            string liningName = liningT.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

            // Call API and close menu
            GameObject.Find("abe").GetComponent<RobotOrderListener>().Line(containerName, liningName);

            // Closing restores the order buttons and destroys the open submenu through the active
            // MenuButton.
            GameObject.Find("RobotOrderUI").GetComponent<RobotOrderMenu>().backButton();
        }
        else
        {
            Debug.Log("Dough annd Destination container must both be picked!");
        }

    }
}
