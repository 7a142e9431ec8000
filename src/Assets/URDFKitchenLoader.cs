/*
 * Builds a Unity scene from an external kitchen simulation reached through a local HTTP command
 * service, then keeps it in step with that simulation. Awake reads a path prefix from config.txt.
 * Start loads per-hand grip data from a CSV and asks for the full kitchen state, and onResponse
 * uses the reply to create the robot abe, import each object through LoadUrdf, parent objects by
 * their "at" attribute and fire kitchenLoaded. That event runs loadFinish, which wires abe's rig
 * and starts UpdateKitchen, an endless polling loop. The loop updates the robot load display and
 * abe's current action and target, then passes each batch of updates to updateKitchenPartial,
 * which removes, moves or imports objects, drives abe's IK targets and door joints, and can append
 * a snapshot to a log file. Coordinates cross between the two sides only through the four convert
 * methods at the end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Oculus.Interaction;
using Oculus.Interaction.Surfaces;
using Unity.Robotics.UrdfImporter;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using System;
using System.IO;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Whisper.Utils;
using Rigging = UnityEngine.Animations.Rigging;

/// <summary>
/// robotPrefab, quavovikController and abeRightHand are dereferenced without null checks on the
/// load and update paths, and rightHand, leftHand and studyRobot are too whenever loggingActive is
/// set, so they need inspector values. studyManager, powerShellLogger, robotLoadVisualiser and the
/// two looked-up UI objects are checked for null before use.
/// </summary>
public class URDFKitchenLoader : MonoBehaviour
{
    /// <summary>
    /// Invoked once at the end of onResponse after every initial object has been imported. Start
    /// subscribes loadFinish to it.
    /// </summary>
    public UnityEvent kitchenLoaded = new UnityEvent();
    /// <summary>
    /// Invoked by loadError when the initial kitchen request fails with a connection error.
    /// </summary>
    public UnityEvent kitchenLoadFailed = new UnityEvent();
    /// <summary>
    /// Both are looked up by name in Start. GameObject.Find returns only active objects, so each
    /// field stays null if its object starts inactive.
    /// </summary>
    private GameObject tutorialUI, loadScreen;
    public GameObject robotPrefab, rightHand, leftHand;
    public GameObject powerShellLogger;

    /// <summary>
    /// Set in Awake from config.txt. It is concatenated directly in front of every URDF filename,
    /// so it must end with a path separator to form a valid path.
    /// </summary>
    public string pathPrefix;
    /// <summary>
    /// Relative to the working directory. It is opened in append mode once per logged update and
    /// closed straight after the write.
    /// </summary>
    private string logPath = "Assets/Resources/StudyLogGarvazaText.txt";
    /// <summary>
    /// When true, updateKitchenPartial appends one line per processed update batch to logPath.
    /// </summary>
    public bool loggingActive;

    /// <summary>
    /// Becomes true after the first successful poll in UpdateKitchen has been fully applied.
    /// </summary>
    bool firstUpdateDone = false;

    // Dictionary where we store the grasps for each object
    private Dictionary<string, List<string>> gripData = new Dictionary<string, List<string>>();
    

    // Beginning of abe-sim-bet sync
    public simGrabDetector rightDetector, leftDetector;
    /// <summary>
    /// Receives gripData and is enabled at the end of onResponse. It is also handed to every grab
    /// and clopen detector added during URDF import.
    /// </summary>
    public QuavovikController quavovikController;
    /// <summary>
    /// Taken from the abe instance that onResponse creates. UpdateKitchen and updateKitchenPartial
    /// set its isWalking flag on every poll, so the initial state must contain abe.
    /// </summary>
    private Animator robotAnimator;
    /// <summary>
    /// previousPosition is captured in loadFinish and again whenever a PickingItem action is seen.
    /// currentPosition is refreshed from abe's transform on each abe update. UpdateKitchen compares
    /// the two to decide whether abe counts as walking.
    /// </summary>
    public Vector3 previousPosition, currentPosition;

    // Move Abe to pick up and place things
    public GameObject abe;
    /// <summary>
    /// The IK targets and actualRightHand are found by fixed hierarchy paths in loadFinish.
    /// abeRightHand is never looked up here, so it needs an inspector value before the first abe
    /// update.
    /// </summary>
    public Transform actualRightHand, abeRightHand, rightHandTarget, leftHandTarget, neckTarget, chestTarget;
    /// <summary>
    /// The chain IK on the right arm. Its weight fades by 0.25 per second whenever abe has no
    /// current object.
    /// </summary>
    Rigging.ChainIKConstraint constraint;
    /// <summary>
    /// Chest and neck aim constraints. Their weights fade by 0.1 per second under the same
    /// condition as the arm.
    /// </summary>
    Rigging.MultiAimConstraint chestConstraint, neckConstraint;

    // Robot Loading Visualizer
    public Queue<float> averageAgentLoad = new Queue<float>();
    /// <summary>
    /// UpdateKitchen only ever sets reaching and placingObj to true, on PickingItem and Pouring
    /// actions respectively.
    /// </summary>
    public bool reaching, abeObj, placingObj;

    /// <summary>
    /// Reassigned during action scanning to the TagProvider of each simObject checked, so after a
    /// scan it holds the last object's provider.
    /// </summary>
    public TagProvider tagProvider;
    /// <summary>
    /// The graspable object whose name appears in abe's current action. It is cleared when the
    /// action list is empty and otherwise keeps its last value until another object matches.
    /// </summary>
    public GameObject currentObject;
    /// <summary>
    /// Raw action text from the last poll, or "NO ACTION" when the simulation reports an empty
    /// list.
    /// </summary>
    public string robotActions = "NO ACTION";

    // The study manager
    public StudyManager studyManager;
    /// <summary>
    /// The XZ point (y is zero) abe steps toward in updateKitchenPartial. previousAbeOffset holds
    /// the value from before that step, so a step that lands within reach can be rolled back.
    /// </summary>
    public Vector3 abeOffset, previousAbeOffset;

    /// <summary>
    /// robotLoadVisualiser comes from the inspector. robotLoadVisualiser2 is found under abe in
    /// loadFinish. bowlInsideCollider is instantiated inside each mediumBowl, and studyRobot's pose
    /// goes into the log line.
    /// </summary>
    public GameObject robotLoadVisualiser, robotLoadVisualiser2, bowlInsideCollider, studyRobot;
    // End of abe-sim-bet sync

    // ================= Current Workflow  =================
    // Application start
    // Awake -> Reading File paths from Config file
    //
    // First Initialize Pybullet, then connect to BET
    // Start -> Adding Listeners -> Sending Initial Request to Pybullet via BET (attempt 1)
    // If response not succesful, loadError -> pybullet failed to load, start over
    // If response successfull, read all files and load all objects
    //
    // Run loadFinish() -> should be called after loading in al objects
    // Find Robot object -> Assign Animator to prepare for robotAnimator use
    // Start Coroutine -> Begin the updateKitchen coroutine


    private void Awake()
    {
        // Resolved against the process working directory rather than the project folder, so the
        // file has to sit beside the executable or the editor's project root.
        string path = Path.Combine(Directory.GetCurrentDirectory(), "config.txt");
        Debug.Log("PATH = " + path);
        // A missing file throws here, before Start runs, so nothing else in the class loads.
        StreamReader reader = new StreamReader(path);
        // Only trailing CR and LF characters are removed. Leading whitespace or trailing spaces in
        // the file stay part of the prefix.
        pathPrefix = reader.ReadToEnd().TrimEnd('\r', '\n');
        reader.Close();
        Debug.Log("Read abe_sim location from config file");
    }


    void Start()
    {
        // Registered before the kitchen request goes out, so the Invoke at the end of onResponse
        // reaches loadFinish.
        kitchenLoaded.AddListener(loadFinish);
        //File Grip

        for (int i = 0; i < 20; i++)
        {
            // Seeds the queue with 20 zeros. UpdateKitchen always dequeues one value before
            // enqueuing one, so the queue stays at exactly 20 entries and
            // calculateAverageRobotLoad can divide by a fixed 20.
            averageAgentLoad.Enqueue(0);
        }
        Debug.LogError("Loading Grip Data");


        // Each line becomes one gripData entry. The key is the first comma field followed by the
        // title-cased hand from the second field with "Hand" removed. The value is a two-item list
        // holding the contents of the first and second parenthesised groups.
        StreamReader file = new StreamReader("Assets/GripData/gripData.csv");
        while (file.Peek() >= 0)
        {
            // GraspAlFruitThatIsFlattenable, (left, right), (vertical, horizontal)
            string line = file.ReadLine();
            // The lazy match captures the text inside each "(...)" pair separately. For "x,y,(a
            // b),(c d)" the captures are "a b" and "c d".
            MatchCollection results = Regex.Matches(line, @"\((.*?)\)");
            int hands = 0;
            string regularGrip = "";
            string glovedGrip = "";
            foreach (Match match in results)
            {
                // The first group goes to regularGrip and every later group overwrites glovedGrip,
                // so a third group replaces the second. A line with no groups stores two empty
                // strings.
                if (hands == 0)
                {
                    regularGrip = match.Groups[1].Value;
                }
                else
                {
                    glovedGrip = match.Groups[1].Value;
                }

                hands += 1;
            }

            // Splitting on every comma still works for the name and hand fields, because they come
            // before the parenthesised groups whose contents may contain commas.
            string[] parsedInput = line.Split(',');
            string objectName = parsedInput[0];
            string handName = parsedInput[1];
            TextInfo myTI = new CultureInfo("en-US").TextInfo;
            // For a hand field "rightHand", Replace gives "right" and ToTitleCase gives "Right".
            // The en-US TextInfo keeps this result independent of the machine's culture.
            handName = myTI.ToTitleCase(handName.Replace("Hand", ""));

            // For object "cup" and hand field "leftHand" the key becomes "cupLeft", which is the
            // form quavovikController receives.
            objectName = objectName + handName;

            List<string> gripCoordinates = new List<string> { regularGrip, glovedGrip };
            // Dictionary.Add throws ArgumentException on a repeated key, so two lines with the
            // same object and hand abort Start.
            gripData.Add(objectName, gripCoordinates);
        }
        file.Close();

        Debug.LogError("Finished Loading Grip Data");

        Debug.LogError("Sending initial request for kitchen state");
        // UnityWebRequest.Put creates an upload handler for the JSON body, and the method is then
        // switched to POST. The body asks for the state bound to "?kitchen-state-1", which is the
        // key onResponse reads back.
        UnityWebRequest initReq = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-kitchen", "{\"kitchenStateIn\" : \"?kitchen-state-1\"}");
        initReq.method = "POST";
        initReq.SetRequestHeader("Content-Type", "application/json");
        // The request runs in a coroutine, so Start finishes immediately and the scene stays
        // responsive while the kitchen loads.
        StartCoroutine(onResponse(initReq));

        // Looked up after the request starts but before its first yield returns. loadError depends
        // on loadScreen having been found here.
        loadScreen = GameObject.Find("LoadingScreen");
        tutorialUI = GameObject.Find("TutorialUI");
        if (tutorialUI != null)
        {
            tutorialUI.SetActive(false);
        }
    }


    IEnumerator onResponse(UnityWebRequest initReq)
    {
        // Suspends this coroutine until the request finishes.
        yield return initReq.SendWebRequest();

        // Only a connection error aborts the load. Any other result goes on to parse the body.
        if (initReq.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.LogError("TO-GET-KITCHEN Network error: " + initReq.GetResponseHeader(""));
            loadError();
            initReq.Dispose();
            yield break;
        }

        Debug.LogError("Received reply to initial request");

        string all_updates = initReq.downloadHandler.text;
        // Newtonsoft leaves nested objects inside a Dictionary<string, object> as JSON objects
        // whose ToString yields JSON text. That is why each level is re-serialised and
        // deserialised again: response, then the "?kitchen-state-1" entry, then each named object.
        Dictionary<string, object> jsond = JsonConvert.DeserializeObject<Dictionary<string, object>>(all_updates);
        Dictionary<string, object> jsond2 = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsond["response"].ToString());
        Dictionary<string, object> kitchenState = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsond2["?kitchen-state-1"].ToString());
        Dictionary<string, object>.KeyCollection keyColl = kitchenState.Keys;
        Vector3 quavovikVector = new Vector3(0, 0, 0);
        Quaternion quavovikQuaternion = Quaternion.identity;
        foreach (string key in keyColl)
        {
            // Every entry needs a "type" field. The indexer throws if it is missing, and that
            // would stop the whole coroutine.
            Dictionary<string, object> jsond3 = JsonConvert.DeserializeObject<Dictionary<string, object>>(kitchenState[key].ToString());
            string type = jsond3["type"].ToString();
            if (key == "abe")
            {
                // Initialize the robot from its state description
                Robot abeRobot = JsonConvert.DeserializeObject<Robot>(kitchenState[key].ToString());
                // The base's x and y come from its joint values rather than from position, while z
                // is kept from the reported position.
                abeRobot.position[0] = abeRobot.jointPositions.world_to_base_x;
                abeRobot.position[1] = abeRobot.jointPositions.base_x_to_base_y;
                Vector3 abeVector = convertPosition(abeRobot.position);
                Quaternion abeRotation = convertRotation(abeRobot.orientation);
                // This local abe shadows the field. The field is filled in loadFinish by looking
                // up the name "abe" assigned on the next line, so that name must not change.
                GameObject abe = Instantiate(robotPrefab, abeVector, abeRotation);
                abe.name = key;
                abe.tag = "simObject";
                AttributeProvider attributeProvider = abe.GetComponent<AttributeProvider>();
                attributeProvider.attributes = abeRobot;
                // Marked as the robot through its own TagProvider. The local variable shadows the
                // tagProvider field, which stays untouched here.
                TagProvider tagProvider = abe.AddComponent<TagProvider>();
                tagProvider.isRobot = true;

                // The prefab must carry an Animator, otherwise robotAnimator is null and the later
                // isWalking calls fail.
                robotAnimator = abe.GetComponent<Animator>();
                // Done Initialzing the robot
            }
            else if(key == "quavovik"){
                // No object is created for quavovik. Only its base pose is kept, and the position
                // is later used to place PlayerController.
                Robot quavovikRobot = JsonConvert.DeserializeObject<Robot>(kitchenState[key].ToString());
                quavovikRobot.position[0] = quavovikRobot.jointPositions.world_to_base_x;
                quavovikRobot.position[1] = quavovikRobot.jointPositions.base_x_to_base_y;
                quavovikVector = convertPosition(quavovikRobot.position);
                quavovikQuaternion = convertRotation(quavovikRobot.orientation);
            }
            else
            {
                Debug.Log(kitchenState[key].ToString());
                KitchenObject temp = JsonConvert.DeserializeObject<KitchenObject>(kitchenState[key].ToString());
                if (temp == null)
                {
                    Debug.Log("Objects of type " + type + " are not implemented yet");
                }
                else
                {
                    // Replace removes every "./" in the filename, not just a leading one.
                    // "./objects/cup.urdf" becomes "objects/cup.urdf" and is then prefixed with
                    // pathPrefix.
                    temp.filename = temp.filename.Replace("./", "");
                    temp.filename = pathPrefix + temp.filename;
                    // Objects are imported one at a time, each import finishing before the next
                    // key is read. A null result from deserialisation only logs the type and skips
                    // the entry.
                    yield return LoadUrdf(temp, key);
                }
            }

        }


        // Runs after every object has been imported, because parents are looked up by name and
        // must already exist.
        updateKitchenHierarchy();

        // With a study manager present, the simulated robot is sent to a fixed pose before control
        // passes to the player. A failed request is only logged.
        if (studyManager != null)
        {
            UnityWebRequest moveReq = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-go-to-pose", "{\"position\":[-4,4],\"yaw\":-1.57}");
            moveReq.method = "POST";
            moveReq.SetRequestHeader("Content-Type", "application/json");
            yield return moveReq.SendWebRequest();

            if (moveReq.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.Log("TO-GO-TO-POSE Network error: " + moveReq.GetResponseHeader(""));
            }
            moveReq.Dispose();

        }

        // GameObject.Find only returns active objects, so PlayerController must be active at this
        // point or this line throws.
        GameObject.Find("PlayerController").transform.position = quavovikVector;
        GameObject.Find("PlayerController").GetComponent<QuavovikController>().enabled = true;
        // The grip table is handed over before the controller is enabled, so it is in place when
        // the controller starts.
        quavovikController.gripData = gripData;
        quavovikController.enabled = true;
        // Triggers loadFinish synchronously, which starts the polling loop. The initial request is
        // disposed only after that call returns.
        kitchenLoaded.Invoke();
        
        initReq.Dispose();

    }


    void loadFinish()
    {
        
        Debug.LogError("Initial object load finished");
        // Save Abe in the URDFKitchenLoader for future use
        abe = GameObject.Find("abe");

        // Initialize abeOffset to abe's starting position (after initalising thanks to instantiating)
        abeOffset = new Vector3(0,0,0);

        // A fixed bone path inside the abe prefab. Renaming any bone along it makes Find return
        // null and breaks this chained lookup.
        actualRightHand = abe.transform.Find("Root").Find("Ribs").Find("Right_Shoulder_Joint_01").Find("Right_Upper_Arm_Joint_01").Find("Right_Forearm_Joint_01").Find("Right_Wrist_Joint_01");

        // Sets the baseline that the walking check in UpdateKitchen compares currentPosition
        // against.
        previousPosition = abe.transform.position;
        // Visualize Robot Load
        robotLoadVisualiser2 = abe.transform.Find("Robot").Find("RobotLoadVisualizer2").gameObject;


        // ABE Rigging
        constraint = abe.transform.Find("Rig1").Find("IKRightHand").GetComponent<Rigging.ChainIKConstraint>();
        // All four rig targets and the three constraints come from the prefab's Rig1 hierarchy.
        // updateKitchenPartial writes to them on every abe update.
        chestConstraint = abe.transform.Find("Rig1").Find("IKChest").GetComponent<Rigging.MultiAimConstraint>();
        neckConstraint = abe.transform.Find("Rig1").Find("IKNeck").GetComponent<Rigging.MultiAimConstraint>();
        rightHandTarget = abe.transform.Find("Rig1").Find("IKRightHand").Find("IKRightHand_target");
        leftHandTarget = abe.transform.Find("Rig1").Find("IKLeftHand").Find("IKLeftHand_target");
        neckTarget = abe.transform.Find("Rig1").Find("IKNeck").Find("IKNeck_target");
        chestTarget = abe.transform.Find("Rig1").Find("IKChest").Find("IKChest_target");

        if (powerShellLogger != null)
        {
            powerShellLogger.SetActive(true);
        }

        // In study mode abe stays in the scene and keeps updating, but its skinned mesh, hat, load
        // indicator and mesh collider are all disabled.
        if (studyManager != null)
        {
            abe.transform.Find("Robot").GetComponent<SkinnedMeshRenderer>().enabled = false;
            abe.transform.Find("Robot").Find("hat").GetComponent<MeshRenderer>().enabled = false;
            abe.transform.Find("Robot").Find("RobotLoadVisualizer2").GetComponent<MeshRenderer>().enabled = false;

            abe.transform.GetComponent<MeshCollider>().enabled = false;
        }


        // Polling starts only here, so updates never run before the initial kitchen, abe and the
        // rig references are in place.
        StartCoroutine(UpdateKitchen());
        if (tutorialUI != null)
        {
            tutorialUI.SetActive(true);
        }
    }

    void loadError()
    {
        // Re-shows the loading screen on failure. Nothing here retries the request; any retry is
        // left to kitchenLoadFailed listeners.
        if (!loadScreen.activeSelf)
        {
            loadScreen.SetActive(true);
        }

        // Invoked only from onResponse on a connection error.
        kitchenLoadFailed.Invoke();
    }

    IEnumerator UpdateKitchen(){
        Debug.LogError(
            "Starting regular kitchen updates");
        // Polls for the whole lifetime of the component. Each pass waits for its request, and a
        // failed pass is logged and followed at once by the next request.
        while(true){
            UnityWebRequest updateReq = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-state-updates", "{}");
            updateReq.method = "POST";
            // Timeout is in seconds. A simulation that takes longer than one second to answer
            // produces an error result, and that batch of updates is skipped.
            updateReq.timeout = 1;
            updateReq.SetRequestHeader("Content-Type", "application/json");
            yield return updateReq.SendWebRequest();
            // Any non-success result, including HTTP errors, skips parsing entirely for this pass.
            if (updateReq.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(updateReq.error);
                updateReq.Dispose();
            }
            else
            {
                string all_updates = updateReq.downloadHandler.text;
                Dictionary<string, object> jsond = JsonConvert.DeserializeObject<Dictionary<string, object>>(all_updates);
                // The response is expected to be an object holding "updates" and, optionally,
                // "agentLoad" and "abeActions".
                Dictionary<string, object> kitchenState = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsond["response"].ToString());


                    // Keys of this dictionary are object names. Each value is that object's
                    // partial state and goes to updateKitchenPartial.
                    Dictionary<string, object> updatesToKitchen = JsonConvert.DeserializeObject<Dictionary<string, object>>(kitchenState["updates"].ToString());
                Dictionary<string, object>.KeyCollection keys = updatesToKitchen.Keys;

                try
                {
                    // Grab abe load
                    float currentLoad = float.Parse(kitchenState["agentLoad"].ToString());
                    // The oldest sample leaves before the new one joins, which keeps the 20-entry
                    // window. If "agentLoad" is missing, the parse above throws first and the
                    // queue is left unchanged.
                    averageAgentLoad.Dequeue();
                    averageAgentLoad.Enqueue(currentLoad);

                    // With one reading of 40 after nineteen zeros the average is 2, so the display
                    // ramps up over 20 polls.
                    float averLoad = calculateAverageRobotLoad(averageAgentLoad.ToArray());

                    visualizeRobotLoad(averLoad);

                    // Grab abe actions
                    string actions = kitchenState["abeActions"].ToString();
                    // The check compares against the exact text "[]", so an empty list serialised
                    // with whitespace counts as an action.
                    if (actions.Equals("[]"))
                    {
                        currentObject = null;
                        robotActions = "NO ACTION";
                    }
                    else
                    {
                        robotActions = actions;
                        foreach (GameObject kitchenObject in GameObject.FindGameObjectsWithTag("simObject"))
                        {
                            // Get object currently being picked up - might need to convert from Lisp to C# string format
                            string currentObjName = actions.Split(new char[] { '(', ')' })[1];
                            // A name holding both "hand" and a comma is cut at the first comma:
                            // "cup,hand" becomes "cup".
                            if (currentObjName.Contains("hand") && currentObjName.Contains(",")){
                                currentObjName = currentObjName.Split(",")[0];
                            }
                            tagProvider = kitchenObject.GetComponent<TagProvider>();
                            // Navigation actions never pick a target object, even when the name
                            // inside them matches a graspable object.
                            if (kitchenObject.name.Equals(currentObjName) && tagProvider.graspable && !actions.Contains("Navigate"))
                            {
                                currentObject = kitchenObject;
                                
                            }
                        }
                    }

                    Debug.Log(robotActions);  
                    // Walking requires a Navigate action, a base position that differs from the
                    // one recorded at the last PickingItem, and no Picking action.
                    // updateKitchenPartial may override this flag again later in the same pass.
                    if (actions.Contains("Navigate") && previousPosition != currentPosition && !actions.Contains("Picking"))
                    {
                        // Update animation to Walking
                        robotAnimator.SetBool("isWalking", true);
                    }
                    else
                    {
                        // Idle
                        robotAnimator.SetBool("isWalking", false);
                    }

                    // Re-records the base position, so a later Navigate only counts as walking
                    // once abe has actually moved away from it.
                    if (actions.Contains("PickingItem"))
                    {
                        reaching = true;
                        previousPosition = abe.transform.position;
                    }
                    // A missing "agentLoad" or "abeActions" key throws KeyNotFoundException, which
                    // the empty catch below absorbs, so object updates still apply for that pass.
                    if (actions.Contains("Pouring"))
                    {
                        placingObj = true;
                    }
                }
                catch (KeyNotFoundException)
                {
                }


                // Updating with the updates we read
                yield return updateKitchenPartial(updatesToKitchen);


                // Set only after updateKitchenPartial has finished, including any new URDF imports
                // it started.
                firstUpdateDone = true;
                updateReq.Dispose();
            }

        }
    }

    /// <summary>
    /// Applies one batch of updates. Every tagged object whose name is absent from the batch is
    /// removed, abe gets IK and base pose, other known objects get pose and joint-driven door
    /// angles, and unknown names are imported. When logging is on, the poses are also collected
    /// into one log line.
    /// </summary>
    public IEnumerator updateKitchenPartial(Dictionary<string, object> updatesToKitchen){
        Dictionary<string, object>.KeyCollection keys = updatesToKitchen.Keys;

                // Destroy game objects that don't exist in lisp side
                GameObject[] kitchenObjects = GameObject.FindGameObjectsWithTag("simObject");
                // FindGameObjectsWithTag only returns active objects, so anything already disabled
                // is neither checked nor removed here.
                for (int i = 0; i < kitchenObjects.Length; i++){
                    GameObject gameObject = kitchenObjects[i];
                    if (!updatesToKitchen.ContainsKey(gameObject.name)){
                        // Destroy takes effect at the end of the frame. Deactivating first stops
                        // GameObject.Find in the loop below from returning the doomed object.
                        gameObject.SetActive(false);
                        Destroy(gameObject);
                    }
                }

                string objectString = "";
                // Update every single item
                foreach (string key in keys){
                    // The player's own avatar is driven locally, so its entry is skipped and never
                    // imported.
                    if(key == "quavovik"){
                        continue;
                    }
                    else{
                        Debug.Log(updatesToKitchen[key].ToString());

                        // A reported name with no active object of that name is treated as new and
                        // imported through LoadNewUrdf.
                        GameObject gameObject = GameObject.Find(key);
                        if (gameObject != null){
                            // Objects without attributes are skipped but not removed, and they add
                            // nothing to the log line.
                            if (gameObject.GetComponent<AttributeProvider>().attributes == null){
                                Debug.Log("Could not find attributes for "+key);
                            }
                            else{
                                if(key == "abe"){
                                Debug.Log("ABESTRING " + updatesToKitchen[key].ToString());
                                RobotUpdates robotUpdates = JsonConvert.DeserializeObject<RobotUpdates>(updatesToKitchen[key].ToString());
				// Reads the base position before it is overwritten with the simulation's pose
				// further down.
				currentPosition = abe.transform.position;

                                    List<double> rightHandList = robotUpdates.position.hand_right_roll;
                                    // Places the external hand marker at the simulation's right
                                    // hand roll link, converted to Unity axes.
                                    abeRightHand.transform.position = convertPosition(rightHandList);
                                    previousAbeOffset = abeOffset;

                                    if (currentObject != null){
                                        // With a target object, the right IK target sits on the
                                        // object while the left hand target returns to a fixed
                                        // rest pose relative to its parent.
                                        rightHandTarget.position = currentObject.transform.position;

                                        leftHandTarget.localPosition = new Vector3(-0.239f, 0.808f, -0.042f);
                                        Debug.Log("Distance between actual hand and target:" + Vector3.Distance(rightHandTarget.transform.position, actualRightHand.transform.position));
                                        // Steps from abe's position toward the target by at most
                                        // 25 units per second. At a deltaTime of 0.02 that is 0.5
                                        // units.
                                        Vector3 tempHolder = Vector3.MoveTowards(currentPosition, rightHandTarget.position, 25 * Time.deltaTime);
                                        // More than 0.4 units between the wrist bone and the IK
                                        // target counts as out of reach. abeOffset then takes the
                                        // stepped XZ and abe walks; otherwise the previous offset
                                        // is restored and abe idles.
                                        if (Vector3.Distance(rightHandTarget.transform.position, actualRightHand.transform.position) > 0.4){
                                            abeOffset = new Vector3(tempHolder.x, 0, tempHolder.z);
                                            // Update animation to Walking
                                            robotAnimator.SetBool("isWalking", true);
                                        } else {
                                            abeOffset = previousAbeOffset;
                                            // Idle
                                            robotAnimator.SetBool("isWalking", false);
                                        } 

                                        Debug.Log("Position Target: " + rightHandTarget.position.ToString() + " - Position rightHand:" + actualRightHand.position.ToString() + " - Vector: " + abeOffset.ToString());
                                    } else {
                                        leftHandTarget.localPosition = new Vector3(-0.239f, 0.808f, -0.042f);
                                        // Without a target, both IK targets return to fixed rest
                                        // poses relative to their parents, so the world position
                                        // set here is replaced at once.
                                        rightHandTarget.position = abeRightHand.transform.position;
                                        rightHandTarget.localPosition = new Vector3(0.239f, 0.808f, -0.042f);
                                        rightHandTarget.localPosition = new Vector3(0.239f, 0.808f, -0.042f);
                                            
                                        // Each weight only decreases while it is above zero,
                                        // fading the rig out over several frames instead of
                                        // snapping back.
                                        if (constraint.weight > 0) {
                                            constraint.weight -= 0.25f * Time.deltaTime;
                                        }
                                        if (neckConstraint.weight > 0) {
                                            neckConstraint.weight -= 0.1f * Time.deltaTime;
                                        }
                                        if (chestConstraint.weight > 0) {
                                            chestConstraint.weight -= 0.1f * Time.deltaTime;
                                        } 

                                        List<double> basePose = robotUpdates.position.@base;
                                        Vector3 newPosition = convertPosition(basePose);
                                        // Same reach test as the target branch, except the step
                                        // goes toward the reported base pose instead of an object.
                                        Vector3 tempHolder = Vector3.MoveTowards(currentPosition, newPosition, 25 * Time.deltaTime);
                                        if (Vector3.Distance(rightHandTarget.transform.position, actualRightHand.transform.position) > 0.4){
                                            abeOffset = new Vector3(tempHolder.x, 0, tempHolder.z);
                                            // Update animation to Walking
                                            robotAnimator.SetBool("isWalking", true);
                                        } else {
                                            abeOffset = previousAbeOffset;
                                            // Idle
                                            robotAnimator.SetBool("isWalking", false);
                                        }
                                    }

                                    // The reported base pose is applied directly to abe's
                                    // transform on every update, whichever branch ran above.
                                    Vector3 position = convertPosition(robotUpdates.position.@base);

                                    gameObject.transform.position = position;
                                    gameObject.transform.rotation = convertRotation(robotUpdates.orientation.@base);

                                    if (currentObject != null){
                                        rightHandTarget.position = currentObject.transform.position;
                                    }

                                }
                                else{
                                    // Each logged object adds ["name",[position],[orientation]],
                                    // followed by a trailing comma, to objectString. abe is never
                                    // added here.
                                    objectString+="[\"";
                                    objectString+=key;
                                    objectString+="\",";

                                    string objectType = gameObject.GetComponent<AttributeProvider>().attributes.type;
                                    KitchenObject kitchenObject = JsonConvert.DeserializeObject<KitchenObject>(updatesToKitchen[key].ToString());
                                    // Partial updates may omit position or orientation. The
                                    // missing part keeps its current transform and logs as an
                                    // empty list.
                                    if (kitchenObject.position != null){
                                        Vector3 position = convertPosition(kitchenObject.position);
                                        gameObject.transform.position = position;
                                    }
                                    objectString+="[";
                                    // Values are joined with ";" first, so that commas written by
                                    // a comma-decimal culture can become dots before ";" turns
                                    // into ",". [1.5, 2] under such a culture gives "1,5;2", then
                                    // "1.5;2", then "1.5,2".
                                    string positionString = kitchenObject.position == null ? "" : string.Join(";", kitchenObject.position.ToArray());
                                    positionString = positionString.Replace(',','.');
                                    positionString = positionString.Replace(';',',');
                                    objectString += positionString;
                                    objectString+="],[";
                                    // Orientation follows the same rule as position: applied only
                                    // when present, logged as an empty list otherwise.
                                    if (kitchenObject.orientation != null){
                                        Quaternion orientation = convertRotation(kitchenObject.orientation);
                                        gameObject.transform.rotation = orientation;
                                    }
                                    string orientationString = kitchenObject.orientation == null ? "" : string.Join(";", kitchenObject.orientation.ToArray());
                                    orientationString = orientationString.Replace(',','.');
                                    orientationString = orientationString.Replace(';',',');
                                    objectString+=orientationString;
                                    objectString+="]],";

                                    // This is where we can debug stuff for drawers and doors and pies
                                    if (gameObject.GetComponent<DoorManager>() != null)
                                    {
                                        // Only objects with these exact names read the
                                        // "base_to_door" joint, which must be present in the
                                        // update or the indexer throws.
                                        if (gameObject.name == "oven" || gameObject.name == "smallerOven")
                                        {
                                            DoorManager doorManager = gameObject.GetComponent<DoorManager>();
                                            // The open range is checked first, so a value inside
                                            // both ranges counts as open. A value outside both
                                            // sets an empty status.
                                            if (kitchenObject.joints["base_to_door"] >= doorManager.doorOpenMin && kitchenObject.joints["base_to_door"] <= doorManager.doorOpenMax)
                                            {
                                                doorManager.doorStatus = "open";
                                            }
                                            else if (kitchenObject.joints["base_to_door"] >= doorManager.doorCloseMin && kitchenObject.joints["base_to_door"] <= doorManager.doorCloseMax)
                                            {
                                                doorManager.doorStatus = "close";
                                            }
                                            else{
                                                doorManager.doorStatus = "";
                                            }

                                            // The joint value is taken as radians. 1.57 turns into
                                            // about 89.95 degrees and the door rotates to -89.95
                                            // about its local z axis.
                                            double theta = kitchenObject.joints["base_to_door"] * Mathf.Rad2Deg;

                                            doorManager.door.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)-theta));

                                            Debug.Log(kitchenObject.joints["base_to_door"]);
                                            Debug.Log("Object with door updating!");
                                        }
                                    }

                                    // The fridge needs both "base_to_fridge_door" and
                                    // "base_to_freezer_door" in every update, and each follows the
                                    // same open-first classification as the oven door.
                                    if (gameObject.GetComponent<DoorManager>() != null && gameObject.name == "fridge")
                                    {
                                        DoorManager doorManager = gameObject.GetComponent<DoorManager>();
                                        if (kitchenObject.joints["base_to_fridge_door"] >= doorManager.fridgeDoorOpenMin && kitchenObject.joints["base_to_fridge_door"] <= doorManager.fridgeDoorOpenMax)
                                        {
                                            doorManager.fridgeDoorStatus = "open";
                                        }
                                        else if (kitchenObject.joints["base_to_fridge_door"] >= doorManager.fridgeDoorCloseMin && kitchenObject.joints["base_to_fridge_door"] <= doorManager.fridgeDoorCloseMax)
                                        {
                                            doorManager.fridgeDoorStatus = "close";
                                        }
                                        else
                                        {
                                            doorManager.fridgeDoorStatus = "";
                                        }

                                        // Fridge and freezer doors swing about their local y axis,
                                        // negated like the oven door.
                                        double theta = kitchenObject.joints["base_to_fridge_door"] * Mathf.Rad2Deg;
                                        doorManager.fridgeDoor.transform.localRotation = Quaternion.Euler(new Vector3(0, -(float) theta, 0));

                                        // These are the freezer limits that LoadUrdf copied from
                                        // the object's clopening data.
                                        if (kitchenObject.joints["base_to_freezer_door"] >= doorManager.freezerDoorOpenMin && kitchenObject.joints["base_to_freezer_door"] <= doorManager.freezerDoorOpenMax)
                                        {
                                            doorManager.freezerDoorStatus = "open";
                                        }
                                        else if (kitchenObject.joints["base_to_freezer_door"] >= doorManager.freezerDoorCloseMin && kitchenObject.joints["base_to_freezer_door"] <= doorManager.freezerDoorCloseMax)
                                        {
                                            doorManager.freezerDoorStatus = "close";
                                        }
                                        else
                                        {
                                            doorManager.freezerDoorStatus = "";
                                        }

                                        theta = kitchenObject.joints["base_to_freezer_door"] * Mathf.Rad2Deg;
                                        doorManager.freezerDoor.transform.localRotation = Quaternion.Euler(new Vector3(0, -(float)theta, 0));

                                    }

                                }
                            }
                        }
                        else
                        {
                            // A new object must report both position and orientation.
                            // convertPosition and convertRotation index them directly.
                            KitchenObject kitchenObject = JsonConvert.DeserializeObject<KitchenObject>(updatesToKitchen[key].ToString());
                            Vector3 position = convertPosition(kitchenObject.position);
                            Quaternion orientation = convertRotation(kitchenObject.orientation);

                            objectString+="[\"";
                            objectString+=key;
                            objectString+="\",[";

                            string positionString = string.Join(";", kitchenObject.position.ToArray());
                            positionString = positionString.Replace(',','.');
                            positionString = positionString.Replace(';',',');

                            objectString += positionString;
                            objectString+="],[";

                            string orientationString = string.Join(";", kitchenObject.orientation.ToArray());
                            orientationString = orientationString.Replace(',','.');
                            orientationString = orientationString.Replace(';',',');

                            objectString+=orientationString;
                            objectString+="]],";
                            // The same "./" stripping and prefixing as in onResponse, so the
                            // import resolves relative to pathPrefix.
                            kitchenObject.filename = kitchenObject.filename.Replace("./", "");
                            kitchenObject.filename = pathPrefix + kitchenObject.filename;
                            // The import is awaited, so updates for the remaining keys wait until
                            // this object is built.
                            yield return LoadNewUrdf(kitchenObject, key);
                        }
                    }
                }

                // The line has the form
                // [objects...,["rightHand",pos,rot],["leftHand",pos,rot],["studyRobot",pos,rot]].
                // Every pose is converted to simulation axes, and parentheses from Unity's
                // ToString are turned into brackets.
                if(loggingActive)
                {
                    // Opened in append mode, so lines from earlier sessions stay in the file.
                    StreamWriter sw = new StreamWriter(logPath, true);
                    string toLogEvent = "[";
                    toLogEvent+=objectString;
                    toLogEvent+="[\"rightHand\",";
                    toLogEvent+=unityToPybulletPosition(rightHand.transform.position).ToString().Replace('(','[').Replace(')',']');
                    toLogEvent+=",";
                    toLogEvent+=unityToPybulletRotation(rightHand.transform.rotation).ToString().Replace('(','[').Replace(')',']');
                    toLogEvent+="],[\"leftHand\",";
                    toLogEvent+=unityToPybulletPosition(leftHand.transform.position).ToString().Replace('(','[').Replace(')',']');
                    toLogEvent+=",";
                    toLogEvent+=unityToPybulletRotation(leftHand.transform.rotation).ToString().Replace('(','[').Replace(')',']');
                    toLogEvent+="],[\"studyRobot\",";
                    toLogEvent+=unityToPybulletPosition(studyRobot.transform.position).ToString().Replace('(','[').Replace(')',']');
                    toLogEvent+=",";
                    toLogEvent+=unityToPybulletRotation(studyRobot.transform.rotation).ToString().Replace('(','[').Replace(')',']');
                    // The explicit "\n" plus WriteLine's own newline leave a blank line between
                    // entries.
                    toLogEvent+="]]\n";
                    sw.WriteLine(toLogEvent);
                    sw.Close();
                }
    }

    /// <summary>
    /// Reparents each tagged object under the object named in its "at" attribute. World positions
    /// are kept, because SetParent's default keeps the world transform.
    /// </summary>
    void updateKitchenHierarchy()
    {
        GameObject[] kitchenObjects = GameObject.FindGameObjectsWithTag("simObject");
        foreach (GameObject kitchenObject in kitchenObjects)
        {
            KitchenObject attribute = kitchenObject.GetComponent<AttributeProvider>().attributes;
            // A null "at" or an unknown parent name leaves the object at the scene root.
            if (attribute.at != null)
            {
                GameObject parent = GameObject.Find(attribute.at);
                if (parent != null)
                {
                    kitchenObject.transform.SetParent(parent.transform);
                }
            }
        }

    }
    /// <summary>
    /// Imports an object that first appears in a later update. Unlike LoadUrdf, it asks the
    /// simulation for the object's dispositions before tagging, because update payloads do not
    /// carry them.
    /// </summary>
    IEnumerator LoadNewUrdf(KitchenObject updateObject, string name)
    {
        string urdfPath = updateObject.filename;
        // Conversions run before the filename check, so position and orientation must be present
        // even when the import is then skipped.
        Vector3 position = convertPosition(updateObject.position);
        Quaternion rotation = convertRotation(updateObject.orientation);

        // An empty filename yields no object. The name is then still missing next poll, so the
        // import is attempted again.
        if (string.IsNullOrEmpty(urdfPath))
        {
            yield break;
        }

        ImportSettings settings = new ImportSettings
        {
            chosenAxis = ImportSettings.axisType.yAxis,
            convexMethod = ImportSettings.convexDecomposer.unity
        };

        // The y-up axis and Unity convex decomposition set how the URDF meshes and colliders are
        // built.
        GameObject robotObject = UrdfRobotExtensions.CreateRuntime(urdfPath, settings);

        if (robotObject != null && robotObject.transform != null)
        {
            robotObject.transform.position = position;
            robotObject.transform.rotation = rotation;
            robotObject.tag = "simObject";
            // Objects are kept at the scene root. New objects are not reparented by "at", since
            // updateKitchenHierarchy only runs once after the initial load.
            robotObject.transform.SetParent(null);
            robotObject.name = name;


            // The first child is taken as the base link, which the collect methods walk
            // recursively.
            Transform baseLink = robotObject.transform.GetChild(0);
            ComponentCollector componentCollector = robotObject.AddComponent<ComponentCollector>();
            collectColliders(componentCollector, baseLink);
            collectRenderers(componentCollector, baseLink);

            AttributeProvider attributeProvider = robotObject.AddComponent<AttributeProvider>();
            attributeProvider.attributes = updateObject;
            // The request body uses the object's name, so the simulation must know the object by
            // the same key used in the update.
            UnityWebRequest objReq = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-object-constants", "{\"object\" : \"" + robotObject.name + "\"}");
            objReq.method = "POST";
            objReq.SetRequestHeader("Content-Type", "application/json");
            Debug.Log("TO-GET-OBJECT-CONSTANTS REQUEST: {\"object\" : \"" + robotObject + "\"}");
            yield return objReq.SendWebRequest();
            // Only a connection error stops the import. Other results go on to parse the body.
            if (objReq.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.Log("TO-GET-OBJECT-CONSTANTS Network error: " + objReq.GetResponseHeader(""));
                objReq.Dispose();
                // Without its dispositions the object is not built: the next update loads it again
                Destroy(robotObject);
                yield break;
            }
            else
            {
                Debug.Log("Received response");
            }
            string all_updates = objReq.downloadHandler.text;
            Dictionary<string, object> jsond = JsonConvert.DeserializeObject<Dictionary<string, object>>(all_updates);
            Debug.Log("TO-GET-OBJECT-CONSTANTS: " + objReq.downloadHandler.text);
            Dictionary<string, object> jsond2 = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsond["response"].ToString());
            // Attributes from an update lack dispositions, so they are filled in here before
            // addTags reads them.
            Fn fn = JsonConvert.DeserializeObject<Fn>(jsond2["dispositions"].ToString());
            robotObject.GetComponent<AttributeProvider>().attributes.fn = fn;

            TagProvider tagProvider = robotObject.AddComponent<TagProvider>();
            // addTags needs the TagProvider added just above and the fn set before it. Swapping
            // these lines breaks tagging.
            addTags(robotObject);
            


            objReq.Dispose();

            // Components added while the object is inactive run Awake and OnEnable only on
            // SetActive(true), after fields such as _surface and _pointable have been assigned.
            robotObject.SetActive(false);
            // A kinematic rigidbody lets the trigger colliders report contacts without physics
            // moving the object.
            robotObject.AddComponent<Rigidbody>().isKinematic = true;
            foreach (MeshCollider meshCollider in componentCollector.colliderCollection)
            {
                ColliderSurface colliderSurface = meshCollider.gameObject.AddComponent<ColliderSurface>();
                colliderSurface._collider = meshCollider;

                // Every collider gets its own RayInteractable on the root, so an object with three
                // colliders carries three of them.
                var rayInteractable = robotObject.AddComponent<RayInteractable>();
                rayInteractable._surface = colliderSurface;
                rayInteractable.Surface = rayInteractable._surface as Oculus.Interaction.Surfaces.ISurface;

                var pointableHandler = meshCollider.gameObject.AddComponent<Oculus.Interaction.AffordanceEventHandler>();
                pointableHandler._pointable = rayInteractable;

                // Unity allows trigger mesh colliders only when they are convex, so convex is set
                // before isTrigger.
                meshCollider.convex = true;
                meshCollider.isTrigger = true;
                var triggerActivator = meshCollider.gameObject.AddComponent<TriggerActivator>();
                // Grab detection is only attached to objects whose dispositions mark them
                // graspable.
                if (tagProvider.graspable)
                {
                    var grabDetectorObject = meshCollider.gameObject.AddComponent<simGrabDetectorObject>();
                    grabDetectorObject.quavovikController = quavovikController;
                }

            }
            AffordanceHighlighter affordanceHighlighter = robotObject.AddComponent<AffordanceHighlighter>();
            foreach (MeshRenderer meshRenderer in componentCollector.rendererCollection)
            {
                affordanceHighlighter.renderers.Add(meshRenderer);
            }

            // Reactivation runs the deferred Awake and OnEnable of everything added above.
            robotObject.SetActive(true);
            // Once the object is built, the importer's UrdfRobot component is removed.
            Destroy(robotObject.GetComponent<UrdfRobot>());
            yield break;
        }
        yield break;
    }

    /// <summary>
    /// Walks the link tree depth-first. A link's first two children are its visual and collision
    /// containers, and every child from index 2 onward is a child link.
    /// </summary>
    void collectColliders(ComponentCollector componentCollector, Transform baseLink)
    {
        // Colliders are expected two levels below the link's "Collisions" child. A link without
        // that path throws here.
        Array.ForEach(baseLink.Find("Collisions").GetChild(0).GetChild(0).GetComponentsInChildren<MeshCollider>(), mc => componentCollector.colliderCollection.Add(mc));
        // A link with exactly two children is a leaf, so the recursion stops.
        if (baseLink.childCount == 2)
        {
            return;
        }
        for (int i = 2; i < baseLink.childCount; i++)
        {
            collectColliders(componentCollector, baseLink.GetChild(i));
        }
    }

    /// <summary>
    /// Returns the first link whose name matches, searching in pre-order with a link checked before
    /// its children. Only children from index 2 onward are searched as child links.
    /// </summary>
    GameObject getChildSomeWhereInTree(string name, Transform baseLink)
    {
        Transform shouldHaveChildrenColliders = baseLink.Find("Collisions").GetChild(0).GetChild(0);
        if (baseLink.gameObject.name == name)
        {
            return baseLink.gameObject;
        }
        if (baseLink.childCount == 2)
        {
            // This is the last piece of the door frame, if we can't find the object here, we don't have it
            return baseLink.gameObject.name == name ? baseLink.gameObject : null;
        }
        // Stops at the first child subtree that yields a match, so a duplicate name deeper or
        // later in the tree is never reached.
        for (int i = 2; i < baseLink.childCount; i++)
        {
            GameObject found = getChildSomeWhereInTree(name, baseLink.GetChild(i));
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirrors collectColliders, but collects MeshRenderers found four levels below each link's
    /// "Visuals" child.
    /// </summary>
    void collectRenderers(ComponentCollector componentCollector, Transform baseLink)
    {
        // A link whose visual hierarchy is shallower than four levels throws here.
        Array.ForEach(baseLink.Find("Visuals").GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponentsInChildren<MeshRenderer>(), mr => componentCollector.rendererCollection.Add(mr));
        if (baseLink.childCount == 2)
        {
            return;
        }
        for (int i = 2; i < baseLink.childCount; i++)
        {
            collectRenderers(componentCollector, baseLink.GetChild(i));
        }
    }
    /// <summary>
    /// Imports an object from the initial kitchen state, whose attributes already include
    /// dispositions. It builds the interaction components, and for clopenable objects it also
    /// builds the door data.
    /// </summary>
    IEnumerator LoadUrdf(KitchenObject attributeObject, string name)
    {
        string urdfPath = attributeObject.filename;
        Vector3 position = convertPosition(attributeObject.position);
        Quaternion rotation = convertRotation(attributeObject.orientation);

        if (string.IsNullOrEmpty(urdfPath))
        {
            yield break;
        }

        ImportSettings settings = new ImportSettings
        {
            chosenAxis = ImportSettings.axisType.yAxis,
            convexMethod = ImportSettings.convexDecomposer.unity
        };

        GameObject robotObject = null;
        robotObject = UrdfRobotExtensions.CreateRuntime(urdfPath, settings);


        if (robotObject != null && robotObject.transform != null)
        {
            robotObject.transform.position = position;
            robotObject.transform.rotation = rotation;
            robotObject.tag = "simObject";
            robotObject.transform.SetParent(null);
            robotObject.name = name;


            // Same base-link assumption as LoadNewUrdf: the first child is the root link of the
            // imported tree.
            Transform rootJoint = robotObject.transform.GetChild(0);
            ComponentCollector componentCollector = robotObject.AddComponent<ComponentCollector>();
            collectColliders(componentCollector, rootJoint);
            collectRenderers(componentCollector, rootJoint);

            // Attributes must be set before addTags, which reads their type and fn.
            robotObject.AddComponent<AttributeProvider>();
            robotObject.GetComponent<AttributeProvider>().attributes = attributeObject;
            TagProvider tagProvider = robotObject.AddComponent<TagProvider>();
            // Relies on attributeObject.fn from the initial state. A null fn would throw inside
            // addTags.
            addTags(robotObject);

            // Deactivated while components are added, for the same deferred Awake reason as in
            // LoadNewUrdf.
            robotObject.SetActive(false);

            // Every object except the one named "floor" gets a rigidbody, ray interaction,
            // affordance highlighting and trigger activation. Its colliders are not switched to
            // triggers here, unlike in LoadNewUrdf.
            if (robotObject.name != "floor")
            {
                robotObject.AddComponent<Rigidbody>().isKinematic = true;
                foreach (MeshCollider meshCollider in componentCollector.colliderCollection)
                {
                    ColliderSurface colliderSurface = meshCollider.gameObject.AddComponent<ColliderSurface>();
                    colliderSurface._collider = meshCollider;

                    var rayInteractable = robotObject.AddComponent<RayInteractable>();
                    rayInteractable._surface = colliderSurface;
                    rayInteractable.Surface = rayInteractable._surface as Oculus.Interaction.Surfaces.ISurface;

                    var pointableHandler = meshCollider.gameObject.AddComponent<Oculus.Interaction.AffordanceEventHandler>();
                    pointableHandler._pointable = rayInteractable;

                    meshCollider.gameObject.AddComponent<TriggerActivator>();
                    if (tagProvider.graspable)
                    {
                        var grabDetectorObject = meshCollider.gameObject.AddComponent<simGrabDetectorObject>();
                        grabDetectorObject.quavovikController = quavovikController;
                    }

                }

                AffordanceHighlighter affordanceHighlighter = robotObject.AddComponent<AffordanceHighlighter>();
                foreach (MeshRenderer meshRenderer in componentCollector.rendererCollection)
                {
                    affordanceHighlighter.renderers.Add(meshRenderer);
                }

                // Maybe a little bit of a hardcod, we don't know how to put the low level attributes in another way
                if (tagProvider.canContain)
                {
                    // Only containers whose name contains "mediumBowl" get the inner collider
                    // prefab, parented to the bowl and placed at its origin.
                    if (robotObject.name.Contains("mediumBowl"))
                    {
                        var container = Instantiate(bowlInsideCollider, robotObject.transform);
                    }
                }

                // Clopenable objects get a DoorManager. updateKitchenPartial later fills in its
                // status and angles from joint values.
                if (tagProvider.clopenable)
                {
                    DoorManager doorManager = robotObject.AddComponent<DoorManager>();
                    List<string> clopenableLinks = attributeObject.fn.clopening.clopenableLinks;
                    // A non-null handle.door marks a single-door object. Otherwise the object is
                    // set up as a fridge with separate freezer and fridge handles.
                    if (attributeObject.fn.clopening.handle.door != null)
                    {
                        // The detector goes on the first MeshCollider under the handle link's
                        // collision container. A missing handle link or collider throws here.
                        var doorSim = getChildSomeWhereInTree(attributeObject.fn.clopening.handle.door, robotObject.transform.GetChild(0)).transform.Find("Collisions").GetChild(0).GetChild(0).GetComponentsInChildren<MeshCollider>()[0].gameObject.AddComponent<simClopenDetectorObject>();
                        doorSim.quavovikController = quavovikController;
                        doorSim.dm = doorManager;
                        doorSim.objectName = robotObject.name;
                        doorManager.door = getChildSomeWhereInTree(clopenableLinks[0], robotObject.transform.GetChild(0));
                        doorManager.doorOpenMin = attributeObject.fn.clopening.openMin.door;
                        doorManager.doorOpenMax = attributeObject.fn.clopening.openMax.door;
                        doorManager.doorCloseMin = attributeObject.fn.clopening.closedMin.door;
                        doorManager.doorCloseMax = attributeObject.fn.clopening.closedMax.door;

                    }
                    else
                    {
                        // The freezer takes the first clopenable link and the fridge the second,
                        // so clopenableLinks must list them in that order.
                        var freezerDoorSim = getChildSomeWhereInTree(attributeObject.fn.clopening.handle.freezer_door, robotObject.transform.GetChild(0)).transform.Find("Collisions").GetChild(0).GetChild(0).GetComponentsInChildren<MeshCollider>()[0].gameObject.AddComponent<simClopenDetectorObject>();
                        freezerDoorSim.quavovikController = quavovikController;
                        freezerDoorSim.dm = doorManager;
                        freezerDoorSim.objectName = "freezer";
                        doorManager.freezerDoor = getChildSomeWhereInTree(clopenableLinks[0], robotObject.transform.GetChild(0));

                        doorManager.freezerDoorOpenMin = attributeObject.fn.clopening.openMin.freezer_door;
                        doorManager.freezerDoorOpenMax = attributeObject.fn.clopening.openMax.freezer_door;
                        doorManager.freezerDoorCloseMin = attributeObject.fn.clopening.closedMin.freezer_door;
                        doorManager.freezerDoorCloseMax = attributeObject.fn.clopening.closedMax.freezer_door;

                        var fridgeDoorSim = getChildSomeWhereInTree(attributeObject.fn.clopening.handle.fridge_door, robotObject.transform.GetChild(0)).transform.Find("Collisions").GetChild(0).GetChild(0).GetComponentsInChildren<MeshCollider>()[0].gameObject.AddComponent<simClopenDetectorObject>();
                        fridgeDoorSim.quavovikController = quavovikController;
                        fridgeDoorSim.dm = doorManager;
                        fridgeDoorSim.objectName = "fridge";
                        doorManager.fridgeDoorOpenMin = attributeObject.fn.clopening.openMin.fridge_door;
                        doorManager.fridgeDoorOpenMax = attributeObject.fn.clopening.openMax.fridge_door;
                        doorManager.fridgeDoorCloseMin = attributeObject.fn.clopening.closedMin.fridge_door;
                        doorManager.fridgeDoorCloseMax = attributeObject.fn.clopening.closedMax.fridge_door;
                        // updateKitchenPartial rotates these transforms only for objects named
                        // "fridge", "oven" or "smallerOven".
                        doorManager.fridgeDoor = getChildSomeWhereInTree(clopenableLinks[1], robotObject.transform.GetChild(0));

                    }
                }



            }
            else
            {
                // The floor keeps one ray surface per collider, but each interactable is disabled.
                // Pointing at the floor is handled by the URDFFloorInteract added with it.
                foreach (MeshCollider meshCollider in componentCollector.colliderCollection)
                {
                    ColliderSurface colliderSurface = meshCollider.gameObject.AddComponent<ColliderSurface>();
                    colliderSurface._collider = meshCollider;

                    var rayInteractable = robotObject.AddComponent<RayInteractable>();
                    rayInteractable._surface = colliderSurface;
                    rayInteractable.Surface = rayInteractable._surface as Oculus.Interaction.Surfaces.ISurface;
                    // Disabled at once, so the stock ray interaction never runs on the floor and
                    // URDFFloorInteract uses the interactable only as a reference.
                    rayInteractable.enabled = false;

                    // One URDFFloorInteract is added per collider, each paired with its own
                    // interactable.
                    var floor = robotObject.AddComponent<URDFFloorInteract>();
                    floor._pointable = rayInteractable;
                }

            }
            robotObject.SetActive(true);
            Destroy(robotObject.GetComponent<UrdfRobot>());
            yield break;
        }
        yield break;
    }

    /// <summary>
    /// Copies type and each true disposition flag into the object's TagProvider, then returns the
    /// same object. Both providers must already be present, and attributes.fn must be non-null.
    /// </summary>
    public GameObject addTags(GameObject needsTags)
    {
        TagProvider tagProvider = needsTags.GetComponent<TagProvider>();
        // A null type leaves whatever type the TagProvider already had.
        if(needsTags.GetComponent<AttributeProvider>().attributes.type != null)
        {
            tagProvider.type = needsTags.GetComponent<AttributeProvider>().attributes.type;
        }

        Fn fn = needsTags.GetComponent<AttributeProvider>().attributes.fn;
        // Flags are only switched on. A false disposition never clears a flag set earlier on the
        // same TagProvider.
        if (fn.pullable) { tagProvider.pullable = true; }
        if (fn.clopenable) { tagProvider.clopenable = true; }
        if (fn.transportable) { tagProvider.transportable = true; }
        if (fn.graspable) { tagProvider.graspable = true; }
        if (fn.pourable) { tagProvider.pourable = true; }
        if (fn.cuttable) { tagProvider.cuttable = true; }
        if (fn.canCut) { tagProvider.canCut = true; }
        if (fn.sliceable) { tagProvider.sliceable = true; }
        if (fn.seedable) { tagProvider.seedable = true; }
        if (fn.canSeed) { tagProvider.canSeed = true; }
        if (fn.peelable) { tagProvider.peelable = true; }
        if (fn.canPeel) { tagProvider.canPeel = true; }
        if (fn.canBeSpreadUpon) { tagProvider.canBeSpreadUpon = true; }
        if (fn.canSpread) { tagProvider.canSpread = true; }
        if (fn.canSkim) { tagProvider.canSkim = true; }
        if (fn.skimmable) { tagProvider.skimmable = true; }
        if (fn.absorbable) { tagProvider.absorbable = true; }
        if (fn.canAbsorb) { tagProvider.canAbsorb = true; }
        if (fn.consumable) { tagProvider.consumable = true; }
        if (fn.crackable) { tagProvider.crackable = true; }
        if (fn.shapeable) { tagProvider.shapeable = true; }
        if (fn.sticky) { tagProvider.sticky = true; }
        if (fn.temperatureUpdateable) { tagProvider.temperatureUpdateable = true; }
        if (fn.canRefrigerate) { tagProvider.canRefrigerate = true; }
        if (fn.canMix) { tagProvider.canMix = true; }
        if (fn.mixable) { tagProvider.mixable = true; }
        if (fn.canCover) { tagProvider.canCover = true; }
        if (fn.coverable) { tagProvider.coverable = true; }
        if (fn.canMash) { tagProvider.canMash = true; }
        if (fn.mashable) { tagProvider.mashable = true; }
        if (fn.canBake) { tagProvider.canBake = true; }
        if (fn.bakeable) { tagProvider.bakeable = true; }
        if (fn.canFry) { tagProvider.canFry = true; }
        if (fn.fryable) { tagProvider.fryable = true; }
        if (fn.canLine) { tagProvider.canLine = true; }
        if (fn.lineable) { tagProvider.lineable = true; }
        if (fn.canContain) { tagProvider.canContain = true; }
        if (fn.canFlatten) { tagProvider.canFlatten = true; }
        if (fn.flattenable) { tagProvider.flattenable = true; }
        if (fn.canPortion) { tagProvider.canPortion = true; }
        if (fn.canSprinkle) { tagProvider.canSprinkle = true; }
        if (fn.canGrind) { tagProvider.canGrind = true; }
        if (fn.grindable) { tagProvider.grindable = true; }

        return needsTags;
    }

    // VISUALIZE WORK LOAD OF ROBOT AGENT
    float calculateAverageRobotLoad(float[] loadArray)
    {
        float ReceivedLoad = 0;
        foreach (float loadRead in loadArray)
        {
            ReceivedLoad += loadRead;
        }
        // The fixed 20 matches the queue size kept by Start and UpdateKitchen. Loads of 10, 20 and
        // 30 plus seventeen zeros average 3.
        return ReceivedLoad / 20;
    }

    // VISUALIZE WORK LOAD OF ROBOT AGENT
    void visualizeRobotLoad(float aver)
    {
        // The first indicator scales uniformly with the average: an average of 50 gives a local
        // scale of 0.5.
        if (robotLoadVisualiser != null)
        {
            // Setting localScale replaces any scale the indicator had in the scene.
            robotLoadVisualiser.transform.localScale = Vector3.one * aver / 100f;
        }

        if (robotLoadVisualiser2 != null)
        {

            Color tintColor = Color.green;

            // Renderer.material creates a per-renderer material copy on first access, so the
            // emission change affects only this indicator.
            robotLoadVisualiser2.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
            float alpha = aver / 10;
            // Emission is green scaled by the average over 100. An average of 50 gives (0, 0.5, 0,
            // 0.5), since Color.green is (0, 1, 0, 1).
            robotLoadVisualiser2.GetComponent<Renderer>().material.SetColor("_EmissionColor", tintColor * aver / 100f);

        }
    }

    /// <summary>
    /// Maps simulation (x, y, z) to Unity (-y, z, x): [1, 2, 3] becomes (-2, 3, 1). The list needs
    /// at least three entries.
    /// </summary>
    public Vector3 convertPosition(List<double> pybulletPosition)
    {
        return new Vector3((float)-pybulletPosition[1], (float)pybulletPosition[2], (float)pybulletPosition[0]);
    }

    /// <summary>
    /// Maps a simulation quaternion (x, y, z, w) to Unity (y, -z, -x, w). unityToPybulletRotation
    /// reverses this exactly.
    /// </summary>
    public Quaternion convertRotation(List<double> pybulletRotation)
    {
        return new Quaternion((float)pybulletRotation[1], (float)-pybulletRotation[2], (float)-pybulletRotation[0],(float)pybulletRotation[3]);
    }

    /// <summary>
    /// Inverse of convertPosition: (-2, 3, 1) maps back to (1, 2, 3).
    /// </summary>
    public Vector3 unityToPybulletPosition(Vector3 unityPosition)
    {
        // This is the difference between pybullet and unity axis
        return new Vector3(unityPosition[2], -unityPosition[0], unityPosition[1]);
    }

    /// <summary>
    /// Inverse of convertRotation: (y, -z, -x, w) maps back to (x, y, z, w).
    /// </summary>
    public Quaternion unityToPybulletRotation(Quaternion unityRotation)
    {
        // Only do this if the mapping of axis is correct
        return new Quaternion(-unityRotation[2], unityRotation[0], -unityRotation[1], unityRotation[3]);
    }
}
