/*
 * Opens and closes a submenu beneath an order button. Opening instantiates the submenu prefab as a
 * child under a fixed name and locks the button. Closing unlocks the button and destroys that
 * child by name, and for the button named "Move" it also re-enables floor control.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour
{
    public GameObject subMenu;
    public string subMenuName;

    public void openAssociatedMenus()
    {
        if(subMenu != null) {
            GameObject instantiatedMenu = Instantiate(subMenu, transform.position, transform.rotation, transform);
            instantiatedMenu.name = subMenuName;
        }

        gameObject.GetComponent<Button>().interactable = false;
    }

    public void hideAssociatedMenus()
    {
        gameObject.GetComponent<Button>().interactable = true;
        if(subMenu != null) {
            // Relies on the child keeping the name given at open; if it was never opened, Find
            // returns nothing to destroy.
            Destroy(transform.Find(subMenuName).gameObject);
        }
        // The "Move" button must also carry a MoveButton component.
        if(gameObject.name == "Move") {
            gameObject.GetComponent<MoveButton>().toggleFloorControl();
        }
    }
}
