/*
 * Manages the row of robot order buttons. Choosing one hides all the others, opens that button's
 * submenu, and shows the back button. backButton reverses this: the one still-active button closes
 * its submenu, and the hidden buttons are shown again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotOrderMenu : MonoBehaviour
{
    public List<GameObject> menuButtons;
    public GameObject backButtonObject;

    public void hideAllOtherButtons(string currentButton)
    {
        foreach (GameObject btn in menuButtons)
        {
            if (btn.name != currentButton)
            {
                btn.SetActive(false);
            }
            else
            {
                // A button without a MenuButton is left visible but opens nothing.
                MenuButton currentBtn = btn.GetComponent<MenuButton>();
                if (currentBtn != null) {
                    currentBtn.openAssociatedMenus();
                }
            }
        }

        backButtonObject.SetActive(true);
    }

    public void backButton()
    {
        foreach (GameObject btn in menuButtons)
        {
            // Only the button picked in hideAllOtherButtons is still active, so it alone closes
            // its submenu; the rest are re-shown.
            if (btn.activeSelf)
            {
                btn.GetComponent<MenuButton>().hideAssociatedMenus();
            }
            else
            {
                btn.SetActive(true);
            }
        }

        // The back button is found by the scene name "Back", so that name must match
        // backButtonObject.
        GameObject.Find("Back").SetActive(false);
    }
}
