/*
 * Keeps one item from being picked in both lists of a transfer-style submenu. Start works out
 * which content list this toggle sits in and finds the opposite list. changeToggleInOtherList,
 * meant to run on a value change, makes the same-named toggle in the other list non-interactable
 * while this one is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransferToggle : MonoBehaviour
{
  private GameObject parentContent;
  private GameObject otherContent;
  private string toggleName;

  void Start()
  {
    toggleName = gameObject.name;
    Debug.Log("ToggleName is " + toggleName);
    parentContent = transform.parent.gameObject;
    // Content sits under Viewport, which sits under a Column, so three steps up reaches the
    // submenu root.
    Transform submenu = parentContent.transform.parent.parent.parent;
    if (parentContent.name == "Content1")
    {
      otherContent = submenu.Find("Column2").transform.Find("Viewport").transform.Find("Content2").gameObject;
      Debug.Log(parentContent.name + " is the parent!");
    }
    else if (parentContent.name == "Content2")
    {
      otherContent = submenu.Find("Column1").transform.Find("Viewport").transform.Find("Content1").gameObject;
      Debug.Log(parentContent.name + " is the parent and " + otherContent.name + "is the other one!");
    }
    else
    {
      Debug.Log("Something is wrong in the submenu menu hierarchy");
    }
  }

  public void changeToggleInOtherList()
  {
    // toggleName is only set in Start, so a value change that fires before Start is ignored.
    if(toggleName == null)
    {
        Debug.Log("IGNORE THIS!");
        return;
    }
    Debug.Log(toggleName + " triggered onValueChanged!");
    Transform otherToggle = otherContent.transform.Find(toggleName);
    if (otherToggle != null)
    {
      // For example, turning on "BowlToggle" in Content1 disables "BowlToggle" in Content2, and
      // turning it off enables it again.
      otherToggle.gameObject.GetComponent<Toggle>().interactable = !gameObject.GetComponent<Toggle>().isOn;
    }
  }
}
