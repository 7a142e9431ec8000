/*
 * Listens for scene loads while enabled, and when a scene with one of two names finishes loading,
 * fires the matching event on the loadScenes component of the object named SceneLoader.
 * Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed detector
 * from receiving callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadDetector : MonoBehaviour
{

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {

        if (scene.name == "Kitchen_Fenlarix")
        {
            GameObject sceneLoader = GameObject.Find("SceneLoader");
            loadScenes loadScene = sceneLoader.GetComponent<loadScenes>();
            loadScene.fenlarixLoaded.Invoke();
            return;
        }

        if (scene.name == "Kitchen_Eldavan")
        {
            GameObject sceneLoader = GameObject.Find("SceneLoader");
            loadScenes loadScene = sceneLoader.GetComponent<loadScenes>();
            loadScene.eldavanLoaded.Invoke();
            return;
        }
    }

    private void scenesLoaded ()
    {
        Debug.Log("All Scenes loaded and ready to use");
    }
}
