/*
 * Fills two single-choice lists from every object tagged "simObject". Column1 gets a toggle for
 * each object whose TagProvider can contain, and Column2 one for each that can sprinkle. Each
 * toggle is labelled and named after its object and joined to its column's ToggleGroup.
 * robotSprinkle reads the chosen label in each column, sends a sprinkle order to the
 * RobotOrderListener on "abe" and calls the order menu's backButton. If either column has nothing
 * chosen, it only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprinkleSubmenu : MonoBehaviour
{
  public GameObject togglePrefab;

  void Start()
  {
    GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");
    // Requires the hierarchy Column1/Viewport/Content1 and Column2/Viewport/Content2, each content
    // holding a ToggleGroup.
    GameObject content1 = transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
    GameObject content2 = transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;

    foreach (GameObject simObject in simObjects)
    {
      TagProvider simObjectTag = simObject.GetComponent<TagProvider>();

      // The two checks are independent, so an object that can both contain and sprinkle appears in
      // both lists.
      if (simObjectTag.canContain)
      {
        GameObject toggle1 = Instantiate(togglePrefab, transform.position, transform.rotation, content1.transform);
        toggle1.transform.Find("Label").gameObject.GetComponent<Text>().text = simObject.name;
        // The "Toggle" suffix gives both copies of an object the same name, which TransferToggle
        // relies on to find the matching toggle in the other list.
        toggle1.name = simObject.name + "Toggle";
        toggle1.GetComponent<Toggle>().group = content1.GetComponent<ToggleGroup>();
      }

      if (simObjectTag.canSprinkle)
      {
        GameObject toggle2 = Instantiate(togglePrefab, transform.position, transform.rotation, content2.transform);
        toggle2.transform.Find("Label").gameObject.GetComponent<Text>().text = simObject.name;
        toggle2.name = simObject.name + "Toggle";
        toggle2.GetComponent<Toggle>().group = content2.GetComponent<ToggleGroup>();
      }
    }
  }

  public void robotSprinkle()
  {
    ToggleGroup objectGroup = transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
    ToggleGroup toolGroup = transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();

    if (objectGroup.AnyTogglesOn() && toolGroup.AnyTogglesOn())
    {
      // The label text equals the sim object's name, since Start set it that way, so it can be
      // sent as the object name.
      Toggle activeObject = objectGroup.GetFirstActiveToggle();
      Toggle activeTool = toolGroup.GetFirstActiveToggle();

      string objectName = activeObject.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
      string toolName = activeTool.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

      GameObject abe = GameObject.Find("abe");
      RobotOrderListener listener = abe.GetComponent<RobotOrderListener>();

      // The order is sent before the menu is closed.
      listener.Sprinkle(objectName, toolName);
      GameObject RobotOrderUI = GameObject.Find("RobotOrderUI");
      RobotOrderMenu orderMenu = RobotOrderUI.GetComponent<RobotOrderMenu>();
      orderMenu.backButton();

    }
    else
    {
      Debug.Log("Container and tool must both be picked!");
    }
  }
}
