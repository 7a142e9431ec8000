/*
 * Builds and maintains a Unity copy of a kitchen that the abe-sim command service describes over
 * HTTP. Start posts one request for the whole kitchen state and loads each object from its URDF
 * file. It then parents objects to their 'at' locations, enables the player controller and fires
 * kitchenLoaded. That event runs loadFinish, which caches the rig constraints and sets
 * loadFinished; after that, Update polls for partial state updates, and updateUnderWay makes each
 * poll wait for the previous one. Each update removes tagged objects the reply no longer names,
 * moves the ones still present, eases abe's reach toward currentObject and imports newly named
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Oculus.Interaction;
using System.Runtime.InteropServices;
using Unity.Robotics.UrdfImporter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UIElements;
using Oculus.Interaction.Surfaces;
using Newtonsoft.Json;
using static UnityEngine.Networking.UnityWebRequest;
using UnityEngine.Animations.Rigging;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class AffordanceLoader : MonoBehaviour
{
    public GameObject robotPrefab;
    public GameObject rightHand;
    public GameObject leftHand;
    public GameObject powerShellLogger;
    public string filepath;
    /// <summary>
    /// Raised once, at the end of onResponse after every kitchen object is loaded; Start subscribes
    /// loadFinish to it.
    /// </summary>
    public UnityEvent kitchenLoaded = new UnityEvent();
    /// <summary>
    /// Prepended to every URDF filename received from abe-sim so that CreateRuntime gets a full
    /// local path.
    /// </summary>
    private string pathPrefix = "C:\\Users\\devuser\\Documents\\GitHub\\abe_sim\\src\\abe_sim\\";
    private string logPath = "Assets/Resources/SessionLog.txt";
    /// <summary>
    /// Set only by loadFinish; until then Update sends no state requests, so the rig constraints
    /// are cached before any update changes their weights.
    /// </summary>
    private bool loadFinished = false;
    /// <summary>
    /// Start seeds this queue with 20 zero samples.
    /// </summary>
    public Queue<float> averageAgentLoad = new Queue<float>();
    public string robotActions = "NO ACTION";
    /// <summary>
    /// Becomes true once the first state update has been fully applied.
    /// </summary>
    private bool firstUpdateDone = false;
    /// <summary>
    /// True from the moment Update sends a state request until onUpdate ends or fails; while it is
    /// true, Update sends nothing.
    /// </summary>
    private bool updateUnderWay = false;

    public simGrabDetector rightDetector;
    public simGrabDetector leftDetector;

    /// <summary>
    /// Passed to every simGrabDetectorObject created on a graspable object's colliders.
    /// </summary>
    public QuavovikController quavovikController;
    private Animator robotAnimator;

    public Vector3 previousPosition = new Vector3();
    /// <summary>
    /// Records abe's position just before each abe update is applied.
    /// </summary>
    public Vector3 currentPosition = new Vector3();

    public GameObject abe;
    public Transform actualRightHand;
    public Transform rightHandTarget;
    public Transform leftHandTarget;
    public Transform neckTarget;
    public Transform chestTarget;
    /// <summary>
    /// The three constraints are read by loadFinish from the parents of the matching targets;
    /// updateKitchenPartial raises or lowers their weights depending on whether currentObject is
    /// set.
    /// </summary>
    private ChainIKConstraint constraint;
    private MultiAimConstraint chestConstraint;
    private MultiAimConstraint neckConstraint;
    public bool reaching;
    public bool abeObj;
    public bool placingObj;
    public TagProvider tagProvider;
    /// <summary>
    /// While this is non-null, the right-hand, neck and chest targets follow this object's position
    /// and abe leans toward it.
    /// </summary>
    public GameObject currentObject;
    /// <summary>
    /// Horizontal gap (x, z) between the right-hand target and the real right hand, added to abe's
    /// incoming position; reset to zero when currentObject is null.
    /// </summary>
    public Vector3 abeOffset;
    public GameObject robotLoadVisualiser;
    public GameObject robotLoadVisualiser2;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribed before any request goes out, so loadFinish is in place when onResponse
        // invokes the event.
        kitchenLoaded.AddListener(loadFinish);

        for (int i = 0; i < 20; i++)
            averageAgentLoad.Enqueue(0f);

        // Ray casting is switched off before the kitchen starts loading.
        GameObject.Find("RayCastManager").GetComponent<RayCastManager>().DeactivateRayCast();

        // UnityWebRequest.Put is used only to attach the JSON body; the method is then changed to
        // POST. The body names the state key ?kitchen-state-1, which onResponse reads back.
        UnityWebRequest www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-kitchen", "{\"kitchenStateIn\" : \"?kitchen-state-1\"}");
        www.method = "POST";
        www.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onResponse(www));
    }

    /// <summary>
    /// Asks abe-sim for one object's constants by name. Callers that yield on this coroutine resume
    /// only after onObjectInfo has finished, so they can check for the TagProvider it adds.
    /// </summary>
    IEnumerator getObjectInfo(string objectName, GameObject robotObject)
    {
        UnityWebRequest www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-object-constants", "{\"object\" : \"" + objectName + "\"}");
        www.method = "POST";
        www.SetRequestHeader("Content-Type", "application/json");
        yield return StartCoroutine(onObjectInfo(www, robotObject));
    }

    IEnumerator onObjectInfo(UnityWebRequest req, GameObject robotObject)
    {
        yield return req.SendWebRequest();

        // Only a connection error stops here; on that path no TagProvider is added, and
        // LoadNewUrdf treats that as a failed lookup.
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured in object info: " + req.GetResponseHeader(""));
            req.Dispose();
            yield break;
        }
        else
            Debug.Log("Received response");


        // The reply is an envelope whose 'response' field holds JSON again, so it is parsed twice;
        // the 'dispositions' entry becomes the object's Fn flags.
        Dictionary<string, object> responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
        Dictionary<string, object> contentsDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseDictionary["response"].ToString());

        Fn objectFn = JsonConvert.DeserializeObject<Fn>(contentsDictionary["dispositions"].ToString());
        robotObject.GetComponent<AttributeProvider>().attributes.fn = objectFn;

        // The TagProvider is added only after fn is stored, because addTags reads attributes.fn to
        // fill it.
        robotObject.AddComponent<TagProvider>();
        addTags(robotObject);
        req.Dispose();
    }

    void OnDisable()
    {
        // A state request under way stops with the object; once it is back, Update sends a new one
        updateUnderWay = false;
    }

    /// <summary>
    /// Runs from kitchenLoaded once the whole kitchen exists. The IK and aim constraints sit on the
    /// parents of their targets, and they are cached before loadFinished is set because
    /// updateKitchenPartial changes their weights as soon as polling starts.
    /// </summary>
    void loadFinish()
    {
        Debug.Log("LoadFinishedEvent Triggered!");
        constraint = rightHandTarget.parent.GetComponent<ChainIKConstraint>();
        chestConstraint = chestTarget.parent.GetComponent<MultiAimConstraint>();
        neckConstraint = neckTarget.parent.GetComponent<MultiAimConstraint>();
        loadFinished = true;
    }

    // Update is called once per frame
    void Update()
    {

        // This gives at most one poll per completed reply; frames in between skip sending while
        // updateUnderWay is true.
        if (loadFinished && !updateUnderWay)
        {
            updateUnderWay = true;
            UnityWebRequest www = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-state-updates", "{}");
            www.method = "POST";
            www.SetRequestHeader("Content-Type", "application/json");
            StartCoroutine(onUpdate(www));
        }
    }

    /// <summary>
    /// Loads the initial kitchen. The reply nests JSON strings three deep: the envelope, its
    /// 'response' field, and the '?kitchen-state-1' map from each object name to that object's
    /// description.
    /// </summary>
    IEnumerator onResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();

        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
            req.Dispose();
            yield break;
        }
        else
            Debug.Log("Received response");

        //This is how we access our JSON, currently its a string but can be easily changed to a class
        Dictionary<string, object> responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
        Dictionary<string, object> contentsDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseDictionary["response"].ToString());
        Dictionary<string, object> kitchenState = JsonConvert.DeserializeObject<Dictionary<string, object>>(contentsDictionary["?kitchen-state-1"].ToString());

        // Objects load one after another: each LoadUrdf finishes before the next name is handled.
        var listData = kitchenState.Keys;
        Quaternion originalObjectRotation = new Quaternion();
        Vector3 originalObjectPosition = new Vector3();
        foreach (var item in listData)
        {
            var objInfo = JsonConvert.DeserializeObject<Dictionary<string, object>>(kitchenState[item].ToString());
            var thingType = objInfo["type"].ToString();

            // The quavovik entry is only logged and is never imported as a URDF.
            if (item == "quavovik")
            {
                Debug.Log("QUAVOVIK POSITION:" + kitchenState[item].ToString());
            }
            else
            {
                var objInfoS = kitchenState[item].ToString();
                KitchenObject attributeObject = JsonConvert.DeserializeObject<KitchenObject>(kitchenState[item].ToString());
                // A description that deserialises to null is reported by its type and skipped.
                if (attributeObject == null)
                {
                    Debug.Log("Objects of type " + thingType + " are not implemented yet");
                    continue;
                }

                // Every "./" is removed before the prefix is added; for example,
                // "./meshes/cup.urdf" becomes the prefix followed by "meshes/cup.urdf".
                attributeObject.filename = attributeObject.filename.Replace("./", "");
                attributeObject.filename = pathPrefix + attributeObject.filename;
                yield return LoadUrdf(attributeObject, item);
            }
        }
        // Parenting waits until every object exists, because an object's 'at' target may appear
        // later in the loop.
        updateKitchenHierarchy();
        GameObject.Find("PlayerController").transform.position = new Vector3(0.4f, 1f, 0.65f); //hard code position for now
        // The player's QuavovikController is enabled only once loading has finished.
        GameObject.Find("PlayerController").GetComponent<QuavovikController>().enabled = true;
        // Invoked last, so loadFinish, and with it polling, starts with the full kitchen in place.
        kitchenLoaded.Invoke();
        req.Dispose();
    }

    /// <summary>
    /// Handles one polling round. On a connection error the flag is cleared so that Update sends a
    /// new request on the next frame.
    /// </summary>
    IEnumerator onUpdate(UnityWebRequest req)
    {
        //Wait for the runner to respond 
        yield return req.SendWebRequest();

        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
            req.Dispose();
            updateUnderWay = false;
            yield break;
        }

        // The same double-parsed envelope as the initial load, but the payload sits under
        // 'updates' and maps object names to their changed fields.
        Dictionary<string, object> responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
        
        Dictionary<string, object> contentsDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseDictionary["response"].ToString());

        //Extract state changes (known as updates in action.rkt
        Dictionary<string, object> updatesToKitchen = JsonConvert.DeserializeObject<Dictionary<string, object>>(contentsDictionary["updates"].ToString());

        //Map all updates into the kitchen 
        //Note this is a partial update and so does note contain updates for all objects 
        yield return updateKitchenPartial(updatesToKitchen);
        // Set only after the partial update has been applied, including any new objects it loaded.
        firstUpdateDone = true;
        req.Dispose();
        // Cleared last, so the next poll cannot start while this update's imports are still
        // running.
        updateUnderWay = false;
    }

    //Update the kitchen using partial updates (only a subset of objects might be captured in an update)
    public IEnumerator updateKitchenPartial(Dictionary<string, object> updatesToKitchen)
    {
        //If an object in our unity kitchen cannot be found in the update, destroy it. 
        var listDatasToKitchen = updatesToKitchen.Keys;

        //Object cleanup removing out of sync objects
        var objList = GameObject.FindGameObjectsWithTag("simObject");
        // Every tagged object whose name is missing from the update is removed. SetActive(false)
        // hides it at once, while Destroy only takes effect at the end of the frame.
        foreach (GameObject simObject in objList)
        {
            if (!updatesToKitchen.ContainsKey(simObject.name))
            {
                simObject.SetActive(false);
                Destroy(simObject);
            }
        }

        //Update current objects and happily trickle upwards 
        foreach (var item in listDatasToKitchen)
        {
            var objInfoS = updatesToKitchen[item].ToString();

            // Entries for quavovik are skipped here, as in the initial load.
            if (item == "quavovik")
            {
                continue;
            }

            // GameObject.Find returns only active objects, so an inactive object with this name
            // counts as missing and goes to the import branch.
            var simObj = GameObject.Find(item);

            //Next, lets see if the object update already exists 
            if (simObj != null)
            {
                // An object with no attributes is logged and left unchanged; it is not reloaded.
                if (simObj.GetComponent<AttributeProvider>().attributes == null)
                {
                    Debug.Log("Could not find attributes for " + item);
                    continue;
                }
                else
                {
                    // Entries for abe use the RobotUpdates layout rather than KitchenObject; their
                    // position and orientation are read from a 'base' entry.
                    if (item == "abe")
                    {
                        // Position, orientation -> transform for each 
                        RobotUpdates attributeObject = JsonConvert.DeserializeObject<RobotUpdates>(updatesToKitchen[item].ToString());
                        currentPosition = abe.transform.position;
                        // While reaching, each update raises the weights by rate times
                        // Time.deltaTime: right-hand IK by 0.25 per second until it reaches 1,
                        // neck by 0.1 until 0.5, chest by 0.1 until 0.3. With deltaTime 0.02 the
                        // IK weight gains 0.005 per update, so about 200 updates take it from 0 to
                        // 1.
                        if (currentObject != null)
                        {
                            rightHandTarget.position = currentObject.transform.position;
                            neckTarget.position = rightHandTarget.position;
                            chestTarget.position = rightHandTarget.position;
                            // The left-hand target is set to the same fixed local pose whether or
                            // not abe is reaching.
                            leftHandTarget.localPosition = new Vector3(-0.239f, 0.808f, -0.042f);
                            if (constraint.weight < 1)
                            {
                                constraint.weight += 1f * .25f * Time.deltaTime;
                            }

                            if (neckConstraint.weight < 0.5)
                            {
                                neckConstraint.weight += 0.1f * Time.deltaTime;
                            }

                            if (chestConstraint.weight < 0.3)
                            {
                                chestConstraint.weight += 0.1f * Time.deltaTime;
                            }
                            Debug.Log("Distance between actual hand and target:" + Vector3.Distance(rightHandTarget.transform.position, actualRightHand.transform.position));
                            // x and z are the target coordinate minus the real hand coordinate,
                            // and y is left at zero. For example, target (1.2, _, 0.5) and hand
                            // (1.0, _, 0.8) give abeOffset (0.2, 0, -0.3).
                            float x = 0f;
                            if (actualRightHand.position.x < 0)
                            {
                                x = rightHandTarget.position.x - actualRightHand.position.x;
                            }
                            else
                            {
                                x = rightHandTarget.position.x - actualRightHand.position.x;
                            }
                            float z = 0f;
                            if (actualRightHand.position.z < 0)
                            {
                                z = rightHandTarget.position.z - actualRightHand.position.z;
                            }
                            else
                            {
                                z = rightHandTarget.position.z - actualRightHand.position.z;
                            }
                            abeOffset = new Vector3(x, 0, z);
                            Debug.Log("Position Target: " + rightHandTarget.position + " - Position rightHand:" + actualRightHand.position + " - Vector: " + abeOffset);
                        }
                        else
                        {
                            // With nothing to reach for, the weights fall at the same rates while
                            // they are above 0, and the offset is reset to zero.
                            leftHandTarget.localPosition = new Vector3(-0.239f, 0.808f, -0.042f);
                            if (constraint.weight > 0)
                            {
                                constraint.weight -= 1f * .25f * Time.deltaTime;
                            }

                            if (neckConstraint.weight > 0)
                            {
                                neckConstraint.weight -= 0.1f * Time.deltaTime;
                            }

                            if (chestConstraint.weight > 0)
                            {
                                chestConstraint.weight -= 0.1f * Time.deltaTime;
                            }
                            abeOffset = new Vector3(0, 0, 0);
                        }
                        // abe's incoming base position is converted to Unity axes and then shifted
                        // horizontally by abeOffset; the rotation is converted and used without
                        // any offset.
                        Vector3 positionWithoutOffset = convertPosition(attributeObject.position.@base);
                        Vector3 positionWithOffset = positionWithoutOffset + abeOffset;
                        Debug.Log("Abe Position WO Offset: " + positionWithoutOffset);
                        Debug.Log("Abe Position W Offset: " + positionWithOffset);
                        simObj.transform.position = positionWithOffset;
                        simObj.transform.rotation = convertRotation(attributeObject.orientation.@base);
                        // The target is set again after abe has moved, so it stays on the object's
                        // position for this frame.
                        if (currentObject != null)
                        {
                            rightHandTarget.position = currentObject.transform.position;
                        }

                    }
                    else
                    {
                        var attType = simObj.GetComponent<AttributeProvider>().attributes.type;
                        KitchenObject kitchenObject = JsonConvert.DeserializeObject<KitchenObject>(updatesToKitchen[item].ToString());
                        // A field left null in the update means that part is unchanged, so the
                        // current position or rotation is kept.
                        if (kitchenObject.position != null)
                        {
                            simObj.transform.position = convertPosition(kitchenObject.position);
                        }

                        if (kitchenObject.orientation != null)
                        {
                            simObj.transform.rotation = convertRotation(kitchenObject.orientation);
                        }
                    }
                }

            }
            else
            {
                //In this case the object does not exist 
                KitchenObject attributeObject = JsonConvert.DeserializeObject<KitchenObject>(updatesToKitchen[item].ToString());
                Vector3 position = convertPosition(attributeObject.position);
                Quaternion rotation = convertRotation(attributeObject.orientation);

                // The local prefix is added before LoadNewUrdf imports the file.
                attributeObject.filename = pathPrefix + attributeObject.filename;
                attributeObject.filename = attributeObject.filename.Replace("./", "");

                // Imports run in sequence, and onUpdate waits for all of them before it clears
                // updateUnderWay.
                yield return LoadNewUrdf(attributeObject, item);
            }
        }
    }

    /// <summary>
    /// Rotates g by difference degrees about the axis direction, pivoting on the position of g's
    /// child named "hinge"; g needs such a child.
    /// </summary>
    public void rotateDoorsUpdate(GameObject g, float difference, Vector3 direction)
    {
        Transform hingePoint = g.transform.Find("hinge");
        g.transform.RotateAround(hingePoint.transform.position, direction, difference);
    }

    /// <summary>
    /// Reparents each tagged object under the object named by its 'at' attribute. SetParent keeps
    /// the world pose, and a name that matches nothing leaves the object where it is.
    /// </summary>
    private void updateKitchenHierarchy()
    {

        var objList = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject simObject in objList)
        {
            //If attribute provider has a location we will make that its parent 
            KitchenObject attributeObject = simObject.GetComponent<AttributeProvider>().attributes;
            if (attributeObject.at != null)
            {
                //Attach location to its parent
                var toParent = GameObject.Find(attributeObject.at);
                if (toParent != null)
                    simObject.transform.SetParent(toParent.transform);
            }
        }
    }


    /// <summary>
    /// Imports an object first seen in a partial update. Unlike LoadUrdf, its Fn flags come from
    /// getObjectInfo, and the object is destroyed when that lookup leaves no TagProvider. Its
    /// colliders are also turned into convex triggers.
    /// </summary>
    private IEnumerator LoadNewUrdf(KitchenObject updateObject, string name)
    {
        string filepath = updateObject.filename;

        var unityPosition = convertPosition(updateObject.position);
        var unityRotation = convertRotation(updateObject.orientation);
        // An empty or null path creates nothing.
        if (string.IsNullOrEmpty(filepath))
            yield break;

        // Imported with y as the up axis and Unity's convex decomposition.
        ImportSettings settings = new ImportSettings()
        {
            chosenAxis = ImportSettings.axisType.yAxis,
            convexMethod = ImportSettings.convexDecomposer.unity
        };
        var robotObject = UrdfRobotExtensions.CreateRuntime(filepath, settings);
        if (robotObject != null && robotObject.transform != null)
        {
            robotObject.transform.position = unityPosition;
            robotObject.transform.rotation = unityRotation;

            //Mark with identifyer tag
            robotObject.tag = "simObject";

            //Detach from spawner 
            robotObject.transform.SetParent(null);

            //change object name
            robotObject.name = name;

            // The first child is the URDF base link; collectColliders and collectRenderers walk it
            // and its child links.
            Transform baseLink = robotObject.transform.GetChild(0);
            ComponentCollector collector = robotObject.AddComponent<ComponentCollector>();
            collectColliders(collector, baseLink);
            collectRenderers(collector, baseLink);

            //Attach attribute component and their values 
            var attributeProvider = robotObject.AddComponent<AttributeProvider>();
            attributeProvider.attributes = updateObject;

            // Waits for the object's dispositions, which also adds and fills the TagProvider on
            // success.
            yield return getObjectInfo(name, robotObject);

            TagProvider tags = robotObject.GetComponent<TagProvider>();
            if (tags == null)
            {
                // No dispositions from abe-sim: the next update loads the object again
                Destroy(robotObject);
                yield break;
            }
            // Components added while the object is inactive do not run Awake or OnEnable until it
            // is activated again at the end, so the fields assigned below are already set when
            // those run.
            robotObject.SetActive(false);

            //Add rigidbody and interaction
            robotObject.AddComponent<Rigidbody>().isKinematic = true;

            // For each collider, a ColliderSurface is added and wrapped in a RayInteractable, and
            // an AffordanceEventHandler is bound to that interactable.
            foreach (var collider in collector.colliderCollection)
            {
                ColliderSurface colliderSurface = collider.gameObject.AddComponent<ColliderSurface>();
                colliderSurface._collider = collider;
                RayInteractable rayInteractable = collider.gameObject.AddComponent<RayInteractable>();
                rayInteractable._surface = colliderSurface;
                rayInteractable.Surface = rayInteractable._surface as ISurface;
                AffordanceEventHandler pointableHandler = collider.gameObject.AddComponent<AffordanceEventHandler>();
                pointableHandler._pointable = rayInteractable;
                // A MeshCollider must be convex to act as a trigger, so convex is set before
                // isTrigger.
                collider.convex = true;
                collider.isTrigger = true;

                TriggerActivator triggerActivator = collider.gameObject.AddComponent<TriggerActivator>();

                // Only graspable objects get grab detectors, each sharing the same
                // quavovikController.
                if (tags.graspable)
                {
                    simGrabDetectorObject grabDetector = collider.gameObject.AddComponent<simGrabDetectorObject>();
                    grabDetector.quavovikController = quavovikController;
                }
            }

            // The highlighter receives every renderer collected from all links.
            AffordanceHighlighter highlighter = robotObject.AddComponent<AffordanceHighlighter>();
            foreach (var rend in collector.rendererCollection)
            {
                highlighter.renderers.Add(rend);
            }

            robotObject.SetActive(true);
            // The UrdfRobot component is removed once setup is done.
            Destroy(robotObject.GetComponent<UrdfRobot>());

        }
    }

    /// <summary>
    /// Collects mesh colliders from the fixed path Collisions/child 0/child 0 of this link, then
    /// recurses into every child from index 2 onward as a sub-link. A link with exactly two
    /// children ends the recursion there.
    /// </summary>
    private void collectColliders(ComponentCollector c, Transform baseLink)
    {
        Array.ForEach(
           baseLink.Find("Collisions").GetChild(0).GetChild(0).GetComponentsInChildren<MeshCollider>(),
           mc => {
               c.colliderCollection.Add(mc);
           });

        if (baseLink.childCount == 2)
            return;

        for (int i = 2; i < baseLink.childCount; i++)
        {
            collectColliders(c, baseLink.GetChild(i));
        }
    }
    /// <summary>
    /// Same walk as collectColliders, but it reads mesh renderers four levels below the link's
    /// "Visuals" child.
    /// </summary>
    private void collectRenderers(ComponentCollector c, Transform baseLink)
    {
        Array.ForEach(
           baseLink.Find("Visuals").GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponentsInChildren<MeshRenderer>(),
           mr => {
               c.rendererCollection.Add(mr);
           });

        if (baseLink.childCount == 2)
            return;

        for (int i = 2; i < baseLink.childCount; i++)
        {
            collectRenderers(c, baseLink.GetChild(i));
        }
    }
    /// <summary>
    /// Loads an object from the initial kitchen state. Its tags come from the fn already in that
    /// state, so no extra request is made. The object named floor gets a disabled RayInteractable
    /// and URDFFloorInteract instead of a rigidbody, grab detectors and a highlighter.
    /// </summary>
    private IEnumerator LoadUrdf(KitchenObject attributeObject, string name)
    {
        string filepath = attributeObject.filename;

        var unityPosition = convertPosition(attributeObject.position);
        var unityRotation = convertRotation(attributeObject.orientation);
        if (string.IsNullOrEmpty(filepath))
            yield break;

        ImportSettings settings = new ImportSettings()
        {
            chosenAxis = ImportSettings.axisType.yAxis,
            convexMethod = ImportSettings.convexDecomposer.unity
        };
        GameObject robotObject = null;
        robotObject = UrdfRobotExtensions.CreateRuntime(filepath, settings);

        if (robotObject != null && robotObject.transform != null)
        {
            robotObject.transform.position = unityPosition;
            robotObject.transform.rotation = unityRotation;

            //Mark with identifyer tag
            robotObject.tag = "simObject";

            //Detach from spawner 
            robotObject.transform.SetParent(null);

            //change object name
            robotObject.name = name;

            Transform baseLink = robotObject.transform.GetChild(0);
            ComponentCollector collector = robotObject.AddComponent<ComponentCollector>();
            collectColliders(collector, baseLink);
            collectRenderers(collector, baseLink);

            //Attach attribute component and their values 
            robotObject.AddComponent<AttributeProvider>();
            robotObject.GetComponent<AttributeProvider>().attributes = attributeObject;

            // The TagProvider must exist before addTags, which fills it from attributes.fn.
            TagProvider tags = robotObject.AddComponent<TagProvider>();
            addTags(robotObject);
            robotObject.SetActive(false);

            // Every object except floor becomes kinematic and interactive; its colliders stay as
            // imported.
            if (robotObject.name != "floor")
            {
                //Add rigidbody and interaction
                robotObject.AddComponent<Rigidbody>().isKinematic = true;

                foreach (var collider in collector.colliderCollection)
                {
                    ColliderSurface colliderSurface = collider.gameObject.AddComponent<ColliderSurface>();
                    colliderSurface._collider = collider;
                    RayInteractable rayInteractable = collider.gameObject.AddComponent<RayInteractable>();
                    rayInteractable._surface = colliderSurface;
                    rayInteractable.Surface = rayInteractable._surface as ISurface;
                    AffordanceEventHandler pointableHandler = collider.gameObject.AddComponent<AffordanceEventHandler>();
                    pointableHandler._pointable = rayInteractable;
                    TriggerActivator triggerActivator = collider.gameObject.AddComponent<TriggerActivator>();

                    if (tags.graspable)
                    {
                        simGrabDetectorObject grabDetector = collider.gameObject.AddComponent<simGrabDetectorObject>();
                        grabDetector.quavovikController = quavovikController;
                    }
                }

                AffordanceHighlighter highlighter = robotObject.AddComponent<AffordanceHighlighter>();
                foreach (var rend in collector.rendererCollection)
                {
                    highlighter.renderers.Add(rend);
                }
            }
            else
            {

                foreach (var collider in collector.colliderCollection)
                {
                    ColliderSurface colliderSurface = collider.gameObject.AddComponent<ColliderSurface>();
                    colliderSurface._collider = collider;
                    RayInteractable rayInteractable = collider.gameObject.AddComponent<RayInteractable>();
                    rayInteractable._surface = colliderSurface;
                    rayInteractable.Surface = rayInteractable._surface as ISurface;
                    // The floor's interactable is created but disabled.
                    rayInteractable.enabled = false;

                    // One URDFFloorInteract is added to the floor's root for each collider, each
                    // bound to that collider's interactable.
                    URDFFloorInteract floorInteract = robotObject.AddComponent<URDFFloorInteract>();
                    floorInteract._pointable = rayInteractable;
                }
            }
            robotObject.SetActive(true);
            Destroy(robotObject.GetComponent<UrdfRobot>());
        }
        yield break;
    }

    /// <summary>
    /// Copies each true flag of the object's Fn onto its TagProvider and copies the type when it is
    /// present. False flags leave the tag as it was, so this only ever turns tags on. It needs an
    /// AttributeProvider with a non-null fn and an existing TagProvider, and it returns the same
    /// object.
    /// </summary>
    public GameObject addTags(GameObject needsTags)
    {

        TagProvider tagProv = needsTags.GetComponent<TagProvider>();
        //Set type tag
        if (needsTags.GetComponent<AttributeProvider>().attributes.type != null)
        {
            tagProv.type = needsTags.GetComponent<AttributeProvider>().attributes.type;
        }

        Fn fn = needsTags.GetComponent<AttributeProvider>().attributes.fn;
        if (fn.pullable)
            tagProv.pullable = true;

        if (fn.clopenable)
            tagProv.clopenable = true;

        if (fn.transportable)
            tagProv.transportable = true;

        if (fn.graspable)
            tagProv.graspable = true;

        if (fn.pourable)
            tagProv.pourable = true;

        if (fn.cuttable)
            tagProv.cuttable = true;

        if (fn.canCut)
            tagProv.canCut = true;

        if (fn.sliceable)
            tagProv.sliceable = true;

        if (fn.seedable)
            tagProv.seedable = true;

        if (fn.canSeed)
            tagProv.canSeed = true;

        if (fn.peelable)
            tagProv.peelable = true;

        if (fn.canPeel)
            tagProv.canPeel = true;

        if (fn.canBeSpreadUpon)
            tagProv.canBeSpreadUpon = true;

        if (fn.canSpread)
            tagProv.canSpread = true;

        if (fn.canSkim)
            tagProv.canSkim = true;

        if (fn.skimmable)
            tagProv.skimmable = true;

        if (fn.absorbable)
            tagProv.absorbable = true;

        if (fn.canAbsorb)
            tagProv.canAbsorb = true;

        if (fn.consumable)
            tagProv.consumable = true;

        if (fn.crackable)
            tagProv.crackable = true;

        if (fn.shapeable)
            tagProv.shapeable = true;

        if (fn.sticky)
            tagProv.sticky = true;

        if (fn.temperatureUpdateable)
            tagProv.temperatureUpdateable = true;

        if (fn.canRefrigerate)
            tagProv.canRefrigerate = true;

        if (fn.canMix)
            tagProv.canMix = true;

        if (fn.mixable)
            tagProv.mixable = true;

        if (fn.canMash)
            tagProv.canMash = true;

        if (fn.mashable)
            tagProv.mashable = true;

        if (fn.canBake)
            tagProv.canBake = true;

        if (fn.bakeable)
            tagProv.bakeable = true;

        if (fn.canLine)
            tagProv.canLine = true;

        if (fn.lineable)
            tagProv.lineable = true;

        if (fn.canContain)
            tagProv.canContain = true;
        return needsTags;
    }

    /// <summary>
    /// Maps incoming (x, y, z) to Unity (-y, z, x); for example, (1, 2, 3) becomes (-2, 3, 1). The
    /// list needs at least three entries.
    /// </summary>
    public Vector3 convertPosition(List<double> pybulletPosition)
    {
        //Have to rotate initial -90
        float x = -(float)pybulletPosition[1];
        float y = (float)pybulletPosition[2];
        float z = (float)pybulletPosition[0];
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Maps incoming quaternion (x, y, z, w) to Unity (y, -z, -x, w), with w last; for example,
    /// (0.1, 0.2, 0.3, 0.9) becomes (0.2, -0.3, -0.1, 0.9). The list needs four entries.
    /// </summary>
    public Quaternion convertRotation(List<double> pybulletRotation)
    {
        //Have to rotate initial -90
        float x = (float)pybulletRotation[1];
        float y = -(float)pybulletRotation[2];
        float z = -(float)pybulletRotation[0];
        float w = (float)pybulletRotation[3];
        return new Quaternion(x, y, z, w);
    }
}
