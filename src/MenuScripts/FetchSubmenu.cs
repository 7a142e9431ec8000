/*
 * Builds the fetch submenu's scrolling list when it starts, with one button for each graspable
 * object tagged "simObject". Each button shows the object's name and stores that name in its
 * FetchButton, so a press knows which item is meant.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FetchSubmenu : MonoBehaviour
{

    public GameObject submenuButtonPrefab;

    void Start()
    {

         // find all objects in the scene
         GameObject[] simObjects = GameObject.FindGameObjectsWithTag("simObject");
         GameObject content = this.transform.Find("ScrollSubmenu").transform.Find("Viewport").transform.Find("Content").gameObject;

         foreach (GameObject simObject in simObjects) {
             // Assumes every object tagged "simObject" carries a TagProvider, because the
             // graspable flag is read from it directly.
             if (simObject.GetComponent<TagProvider>().graspable) {
                // create a button with the prefab
                GameObject itemButton = Instantiate(submenuButtonPrefab, this.transform.position, this.transform.rotation, content.transform);
                itemButton.transform.Find("ButtonText").gameObject.GetComponent<TextMeshProUGUI>().text = simObject.name;
                itemButton.GetComponent<FetchButton>().itemName = simObject.name;
             }
         } 
}
}
