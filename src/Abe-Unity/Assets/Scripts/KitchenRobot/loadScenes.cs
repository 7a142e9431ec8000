/*
 * Loads two kitchen scenes additively on start and tracks, through two events, when each reports
 * as loaded. bothLoaded becomes true once both handlers have run, in either order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class loadScenes : MonoBehaviour
{
    public UnityEvent fenlarixLoaded = new UnityEvent();
    public UnityEvent eldavanLoaded = new UnityEvent();
    public bool mLoaded;
    public bool rLoaded;
    public bool bothLoaded;

    void Start()
    {
        fenlarixLoaded.AddListener(mLoad);
        eldavanLoaded.AddListener(rLoad);
        // Additive mode keeps the current scene loaded alongside both kitchens.
        SceneManager.LoadScene("Kitchen_Eldavan", LoadSceneMode.Additive);
        SceneManager.LoadScene("Kitchen_Fenlarix", LoadSceneMode.Additive);
    }

    // Update is called once per frame
    void Update()
    {
        if (bothLoaded)
        {
            Debug.Log(bothLoaded);
        }
    }

    void rLoad()
    {
        rLoaded = true;
        // Removing itself means a later invoke of the same event does not run this again.
        eldavanLoaded.RemoveListener(rLoad);
        if (rLoaded && mLoaded)
        {
            bothLoaded = true;
        }
    }
    void mLoad()
    {
        mLoaded = true;
        fenlarixLoaded.RemoveListener(mLoad);
        if (rLoaded && mLoaded)
        {
            bothLoaded = true;
        }
    }
}
