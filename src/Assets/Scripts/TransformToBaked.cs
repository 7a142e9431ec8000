using UnityEngine;

public class TransformToBaked : MonoBehaviour
{
    public GameObject bakedModel;
    public string nameUnbakedModel;
    public void transformToBaked()
    {
        Transform nutella = transform.Find(nameUnbakedModel);

        GameObject nutellaIns = GameObject.Instantiate(bakedModel, nutella.gameObject.transform.position, nutella.gameObject.transform.rotation);

        nutellaIns.transform.parent = this.transform;
        Destroy(nutella.gameObject);
    }
}
