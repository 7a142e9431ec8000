using UnityEngine;
using UnityEngine.UI;

// The new UI's affordance screen (object "Affordance Screen"): shows a button for an affordance index,
// which takes the same step as the affordance menu's button just added
public class DynamicUIManager : MonoBehaviour
{
    public GameObject affordanceButtonPrefab;

    public void InstantiateButtonAtIndex(int index)
    {
        AffordanceMenu menu = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").gameObject.GetComponent<AffordanceMenu>();
        Button menuButton = menu.currentButtons[menu.currentButtons.Count - 1].GetComponent<Button>();

        GameObject newButton = Instantiate(affordanceButtonPrefab, transform);
        newButton.name = "Affordance " + index;
        newButton.GetComponent<Button>().onClick.AddListener(() => menuButton.onClick.Invoke());
    }
}
