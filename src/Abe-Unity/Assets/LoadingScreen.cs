/*
 * Shows a spinning indicator until the URDFKitchenLoader component on the URDFLoader object raises
 * one of its two events: success hides this whole screen, while failure swaps the text and spinner
 * for the error message.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    GameObject loadingIndicator;
    GameObject errorMessage;
    GameObject loadingText;
    // Start is called before the first frame update
    void Start()
    {
        this.loadingIndicator = GameObject.Find("LoadingIndicator");
        this.errorMessage = GameObject.Find("ErrorMessage");
        this.loadingText = GameObject.Find("LoadingText");

        this.errorMessage.SetActive(false);


        GameObject urdfLoader = GameObject.Find("URDFLoader");

        if (urdfLoader == null) {
            Debug.Log("URDF LOADER NOT FOUND");
        }

        urdfLoader.GetComponent<URDFKitchenLoader>().kitchenLoaded.AddListener(kitchenLoad);
        urdfLoader.GetComponent<URDFKitchenLoader>().kitchenLoadFailed.AddListener(kitchenLoadError);
    }

    // Update is called once per frame
    void Update()
    {
        this.RotateIndicator();

    }

    void RotateIndicator() {
        // Turns -90 degrees per second about z, scaled by frame time: at 60 fps each frame turns
        // about 1.5 degrees, so one full turn takes 4 seconds.
        this.loadingIndicator.transform.Rotate(0, 0, -90*Time.deltaTime);
    }

    void kitchenLoad() {
        this.gameObject.SetActive(false);
    }

    void kitchenLoadError() {
        this.errorMessage.SetActive(true);
        this.loadingText.SetActive(false);
        this.loadingIndicator.SetActive(false);

        Debug.Log("Error loading kitchen");
    }
}
