/*
 * Holds a whole-number amount, starting at 100, that plus and minus buttons change in steps, and
 * shows it with a unit suffix. Each minus button is switched off once the amount is no more than
 * its step and switched back on when an increase lifts the amount above it. A decrease is refused
 * if it would take the amount below 1. Every change is written both to the child text and to a
 * scene object named "Amount Indicator".
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AmountPicker : MonoBehaviour
{
    public int currentAmount;
    public string unit = " g";
    private GameObject amountText;
    private Button minus100, minus10, minus1;

    private void OnEnable()
    {
        // Disable Temperature Confirm Button:
        GameObject tempConfirmObj = GameObject.Find("TemperatureConfirm");
        // GameObject.Find only returns active objects, so this hides a "TemperatureConfirm" button
        // only if one is showing when the picker is enabled.
        if (tempConfirmObj != null)
        {
            tempConfirmObj.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after OnEnable, so the amount is reset to 100 on the first enable only.
        currentAmount = 100;
        
        amountText = this.transform.Find("AmountText").gameObject;
        minus100 = this.transform.Find("-100").gameObject.GetComponent<Button>();
        minus10 = this.transform.Find("-10").gameObject.GetComponent<Button>();
        minus1 = this.transform.Find("-1").gameObject.GetComponent<Button>();

        updateAmountText();
    }

    public void increaseAmount(int increaseBy)
    {
        currentAmount += increaseBy;

        // Example: from 95, increaseAmount(10) gives 105, which makes the -100 button usable
        // again.
        if (currentAmount > 100 && minus100.interactable == false)
        {
            minus100.interactable = true;
        }

        if (currentAmount > 10 && minus10.interactable == false)
        {
            minus10.interactable = true;
        }

        if (currentAmount > 1 && minus1.interactable == false)
        {
            minus1.interactable = true;
        }
        updateAmountText();
    }

    public void decreaseAmount(int decreaseBy)
    {
        // Example: at 15, decreaseAmount(10) gives 5 and disables -100 and -10 while -1 stays
        // usable; decreaseAmount(100) at 15 would give -85, so nothing changes.
        if (currentAmount - decreaseBy >= 1)
        {
            currentAmount -= decreaseBy;

            if (currentAmount <= 100 && minus100.interactable)
            {
                minus100.interactable = false;
            }

            if (currentAmount <= 10 && minus10.interactable)
            {
                minus10.interactable = false;
            }

            if (currentAmount <= 1 && minus1.interactable)
            {
                minus1.interactable = false;
            }

            updateAmountText();
        }
    }

    private void updateAmountText()
    {
        amountText.GetComponent<TextMeshProUGUI>().text = currentAmount.ToString() + unit;
        // A scene object named "Amount Indicator" with a TextMeshProUGUI must exist whenever the
        // amount is shown.
        GameObject.Find("Amount Indicator").GetComponent<TextMeshProUGUI>().text = currentAmount.ToString() + unit;
    }
}
