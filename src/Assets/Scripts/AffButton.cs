using UnityEngine;

public class AffButton : MonoBehaviour
{
    public string itemName;

    //method to "toggle" the transparent back (raycast-blocking) on the affordance menu in any scene transition,
    //so hand can ray interact w robot if its behind the menu; method can take input to call on toggle robot grasp
    public void makeMenuRayPassthrough()
    {
        // Each name must match exactly, AffordanceMenuHolder > AffordanceMenu > CanvasWrapper, or
        // this line throws.
        var canvasWrapper = GameObject.Find("AffordanceMenuHolder").transform.Find("AffordanceMenu").Find("CanvasWrapper");
        // Nothing in this class re-enables it.
        canvasWrapper.GetComponent<Oculus.Interaction.RayInteractable>().enabled = false;
    }

}
