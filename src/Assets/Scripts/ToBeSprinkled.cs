using UnityEngine.Animations;
using UnityEngine;

public class ToBeSprinkled : MonoBehaviour
{
    public GameObject sprinkleModel;
    public string nameModelToBeSprinkled;

    public Vector3 sprinkleOffset;
    public void beSprinkled()
    {
        Transform nutella = transform.Find(nameModelToBeSprinkled);

        GameObject nutellaIns = GameObject.Instantiate(sprinkleModel, nutella.gameObject.transform.position+ sprinkleOffset, nutella.gameObject.transform.rotation);

        nutellaIns.transform.parent = this.transform;
    }

    
}
