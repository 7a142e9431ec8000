/*
 * Shows and hides the parts of the new affordance UI; CloseUI clears it, destroying the affordance
 * screen's buttons and hiding the other two panels.
 */
using UnityEngine;

// The new affordance UI (object "New Affordance UI Manager"): its affordance screen, amount screen and information panel
public class NewUIManager : MonoBehaviour
{
    public GameObject affordanceScreen;
    public GameObject amountScreen;
    public GameObject informationPanel;

    public void ActivateAmountScreen()
    {
        amountScreen.SetActive(true);
        // Each direct child is switched on too, so one left inactive shows again.
        foreach (Transform child in amountScreen.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void DeactivateAmountScreen()
    {
        amountScreen.SetActive(false);
    }

    public void HighlightInformation()
    {
        informationPanel.SetActive(true);
    }

    public void CloseUI()
    {
        foreach (Transform button in affordanceScreen.transform)
        {
            // Unity destroys at the end of the frame, so the buttons still exist for the rest of
            // this one.
            Destroy(button.gameObject);
        }
        amountScreen.SetActive(false);
        informationPanel.SetActive(false);
    }
}
