/*
 * Adds a sprinkle model onto a named child model. beSprinkled finds the child by name, spawns
 * sprinkleModel at the child's position plus sprinkleOffset and with its rotation, and parents the
 * copy under this object.
 */
using UnityEngine.Animations;
using UnityEngine;

public class ToBeSprinkled : MonoBehaviour
{
    public GameObject sprinkleModel;
    public string nameModelToBeSprinkled;

    public Vector3 sprinkleOffset;
    public void beSprinkled()
    {
        Transform modelToBeSprinkled = transform.Find(nameModelToBeSprinkled);

        GameObject sprinkleModelInstance = GameObject.Instantiate(sprinkleModel, modelToBeSprinkled.gameObject.transform.position+ sprinkleOffset, modelToBeSprinkled.gameObject.transform.rotation);

        sprinkleModelInstance.transform.parent = this.transform;
    }

    
}
