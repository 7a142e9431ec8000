using UnityEngine;

public class TriggerActivator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Convex comes first because Unity accepts only convex mesh colliders as triggers.
        this.gameObject.GetComponent<MeshCollider>().convex = true;
        this.gameObject.GetComponent<MeshCollider>().isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
