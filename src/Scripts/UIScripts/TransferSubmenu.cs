/*
 * Lists every containing "simObject" twice, once in Column1 and once in Column2, each copy named
 * after its object and joined to that column's ToggleGroup. robotTransfer and robotShape both read
 * the chosen label in each column, send their order to the RobotOrderListener on "abe" and call
 * the order menu's backButton. They differ only in which order they send. If either column is
 * unpicked, nothing is sent and a message is logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransferSubmenu : MonoBehaviour
{
  public GameObject togglePrefab;

  void Start()
  {
    GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");
    GameObject content1 = transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
    GameObject content2 = transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;

    foreach (GameObject simObject in simObjects)
    {
      // Unlike the sprinkle menu, both columns hold the same set of containers, so the same names
      // appear on both sides.
      if (simObject.GetComponent<TagProvider>().canContain)
      {
        GameObject toggle1 = Instantiate(togglePrefab, transform.position, transform.rotation, content1.transform);
        toggle1.transform.Find("Label").gameObject.GetComponent<Text>().text = simObject.name;
        // Both copies share one name, which TransferToggle uses to lock the matching entry in the
        // opposite column.
        toggle1.name = simObject.name + "Toggle";
        toggle1.GetComponent<Toggle>().group = content1.GetComponent<ToggleGroup>();

        GameObject toggle2 = Instantiate(togglePrefab, transform.position, transform.rotation, content2.transform);
        toggle2.transform.Find("Label").gameObject.GetComponent<Text>().text = simObject.name;
        toggle2.name = simObject.name + "Toggle";
        toggle2.GetComponent<Toggle>().group = content2.GetComponent<ToggleGroup>();
      }
    }
  }

  public void robotTransfer()
  {
    ToggleGroup startGroup = transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
    ToggleGroup endGroup = transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();

    // Both columns need an active toggle, otherwise the order is skipped and only logged.
    if (startGroup.AnyTogglesOn() && endGroup.AnyTogglesOn())
    {
      Toggle activeStart = startGroup.GetFirstActiveToggle();
      Toggle activeEnd = endGroup.GetFirstActiveToggle();

      string startName = activeStart.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
      string endName = activeEnd.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

      GameObject abe = GameObject.Find("abe");
      RobotOrderListener listener = abe.GetComponent<RobotOrderListener>();

      // Column1's choice is sent as the start and Column2's choice as the destination.
      listener.Transfer(startName, endName);
      GameObject RobotOrderUI = GameObject.Find("RobotOrderUI");
      RobotOrderMenu orderMenu = RobotOrderUI.GetComponent<RobotOrderMenu>();
      orderMenu.backButton();

    }
    else
    {
      Debug.Log("Start annd Destination container must both be picked!");
    }
  }

  /// <summary>
  /// Reuses the same two container lists, reading Column1 as the dough and Column2 as the
  /// destination container.
  /// </summary>
  public void robotShape()
  {
    ToggleGroup doughGroup = transform.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject.GetComponent<ToggleGroup>();
    ToggleGroup containerGroup = transform.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject.GetComponent<ToggleGroup>();

    if (doughGroup.AnyTogglesOn() && containerGroup.AnyTogglesOn())
    {
      Toggle activeDough = doughGroup.GetFirstActiveToggle();
      Toggle activeContainer = containerGroup.GetFirstActiveToggle();

      string doughName = activeDough.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;
      string containerName = activeContainer.gameObject.transform.Find("Label").gameObject.GetComponent<Text>().text;

      GameObject abe = GameObject.Find("abe");
      RobotOrderListener listener = abe.GetComponent<RobotOrderListener>();

      // The menu goes back only after the shape order has been handed to the listener.
      listener.Shape(doughName, containerName);
      GameObject RobotOrderUI = GameObject.Find("RobotOrderUI");
      RobotOrderMenu orderMenu = RobotOrderUI.GetComponent<RobotOrderMenu>();
      orderMenu.backButton();

    }
    else
    {
      Debug.Log("Dough annd Destination container must both be picked!");
    }
  }
}
