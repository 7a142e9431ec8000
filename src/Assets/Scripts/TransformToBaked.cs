/*
 * Replaces a named child model with a baked version. transformToBaked spawns bakedModel at the
 * child's position and rotation, parents it under this object, and then destroys the unbaked
 * child, which is removed at the end of the frame.
 */
using UnityEngine;

public class TransformToBaked : MonoBehaviour
{
    public GameObject bakedModel;
    public string nameUnbakedModel;
    public void transformToBaked()
    {
        Transform unbakedModel = transform.Find(nameUnbakedModel);

        GameObject bakedModelInstance = GameObject.Instantiate(bakedModel, unbakedModel.gameObject.transform.position, unbakedModel.gameObject.transform.rotation);

        bakedModelInstance.transform.parent = this.transform;
        Destroy(unbakedModel.gameObject);
    }
}
