/*
 * Roughly once per second, spawns a copy of ingedient at the object's position plus offset, but
 * only while its Z euler angle is between 90 and 140 degrees. The timer resets either way.
 */
using UnityEngine;

public class Ingredients : MonoBehaviour
{
    public GameObject ingedient;
    [SerializeField] private Vector3 offset;
    private float Timer = 1f;
    private GameObject ingredientInstance;

    public void Update()
    {
        Timer -= 1f * Time.deltaTime;

        if(Timer <= 0f)
        {
            if(this.gameObject.transform.eulerAngles.z >= 90 && this.gameObject.transform.eulerAngles.z <= 140)
            {
                ingredientInstance = Instantiate(ingedient, this.gameObject.transform.position + offset, this.gameObject.transform.rotation);
            }
            Timer = 1f;
        }
    }
}
