/*
 * Steps through a list of recipe texts one at a time, with Next and Previous buttons hidden at the
 * ends of the list. It also fades the whole recipe panel in and out, and while the panel is hidden
 * it neither blocks rays nor takes input.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RecipeDisplay : MonoBehaviour
{
    public List<string> recipeSteps;
    private int currentStep;
    private GameObject nextButton, previousButton;
    public bool recipeUIVisible = true;

    // Start is called before the first frame update
    void Start()
    {
        currentStep = 0;
        // recipeSteps must hold at least one entry, because step 0 is shown before anything else
        // happens.
        updateText();

        nextButton = GameObject.Find("Next");
        previousButton = GameObject.Find("Previous");

        // Step 0 is the first step, so Previous starts hidden.
        previousButton.SetActive(false);
    }

    private void updateText()
    {
        this.transform.Find("RecipeStep").GetComponent<TextMeshProUGUI>().SetText(recipeSteps[currentStep]);
    }

    public void nextStep()
    {
        if (currentStep + 1 < recipeSteps.Count)
        {
            currentStep++;
            updateText();

            // Example: with 3 steps, moving from 1 to 2 leaves 3 >= 3, so Next is hidden.
            if (currentStep + 1 >= recipeSteps.Count)
            {
                nextButton.SetActive(false);
            }

            if (currentStep - 1 >= 0)
            {
                previousButton.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Already at last step");
        }
    }

    public void previousStep()
    {
        if (currentStep - 1 >= 0)
        {
            currentStep--;
            updateText();

            // Moving back to step 0 hides Previous, and any backward move re-shows Next.
            if (currentStep - 1 < 0)
            {
                previousButton.SetActive(false);
            }

            if (currentStep + 1 < recipeSteps.Count)
            {
                nextButton.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Already at first step");
        }
    }

    public void toggleVisibility()
    {
        CanvasGroup canvasGroup = GameObject.Find("RecipeUI").GetComponent<CanvasGroup>();
        
        // The flag records the current state, so each call flips alpha between 0 and 1 together
        // with raycast blocking and interactability.
        canvasGroup.alpha = recipeUIVisible ? 0 : 1;
        canvasGroup.blocksRaycasts = !canvasGroup.blocksRaycasts;
        canvasGroup.interactable = !canvasGroup.interactable;
        recipeUIVisible = !recipeUIVisible;
    }
}
