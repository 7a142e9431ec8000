/*
 * Turns key presses into commands for a robot kitchen simulator. Update maps each key to one
 * command method, which builds a JSON body by joining strings, posts it to a command endpoint on
 * localhost and hands the request to a coroutine. That coroutine waits for the reply and logs it.
 * For most commands it also unwraps a nested "response" object and looks up the scene object it
 * names. Bake, fry and sprinkle replies also call components on that object's children, while the
 * substitute and look-at replies make the object named "abe" play an explanation. The class has no
 * fields, and every request belongs to the coroutine that sends it and ends by disposing it, so
 * several commands can be in flight at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// This component must sit on an active GameObject. Update runs only there, and every coroutine
/// started by the command methods runs on this component, so deactivating or destroying its
/// GameObject stops any request still waiting for a reply.
/// </summary>
public class RobotOrderListener : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // The else-if chain checks one key at a time in a fixed order, so if two mapped keys go
        // down in the same frame only the first one in this chain fires. GetKeyDown is true only
        // in the frame the key is pressed, so holding a key sends one request, not one per frame.
        // Nothing here waits for an earlier reply, so quick presses send overlapping requests,
        // which reach the server in press order.
        if (Input.GetKeyDown("a")) {
            Fetch("mediumBowl1");
        }
        else if (Input.GetKeyDown("5")) {
            // The log line lets a tester see that the key was seen before the pose request goes
            // out. Move always sends the same hard-coded pose.
            Debug.Log("TRAY!");
            Move();
        }
        else if (Input.GetKeyDown("b")) {
            // The amount 134 goes into the body as a bare JSON number, not a quoted string,
            // because Portion appends the int without quotes.
            Portion("sugarBag","mediumBowl1",134);
        }
        else if (Input.GetKeyDown("c")){
            // This is the same call shape as the sugar portion, but with a different source, a
            // different target bowl and the amount 226.
            Portion("butterBag","mediumBowl2",226);
        }
        else if (Input.GetKeyDown("d")) {
            // This fetch names mediumBowl3, the bowl that the transfer keys f and e fill from
            // mediumBowl1 and mediumBowl2.
            Fetch("mediumBowl3"); 
        }
        else if (Input.GetKeyDown("f"))
        {
            // The first argument is the container emptied and the second is the one receiving the
            // contents, which matches the key order in the Transfer body.
            Transfer("mediumBowl1", "mediumBowl3");
        }
        else if (Input.GetKeyDown("e")) {
            Transfer("mediumBowl2", "mediumBowl3");
        }
        else if (Input.GetKeyDown("g")) {
            // Mix sends the bowl and the tool as two separate keys, and its reply is only logged
            // through the shared fetch handler.
            Mix("mediumBowl3", "whisk");
        }
        else if (Input.GetKeyDown("h")) {
            Line("bakingTray1", "bakingSheet1");
        }
        else if (Input.GetKeyDown("i")) {
            // Shape names the dough container first and the tray as the destination second.
            Shape("mediumBowl3", "bakingTray1");
        }
        else if (Input.GetKeyDown("j")) {
            // The server receives 1000 as the value of "frames". Wait sends nothing else.
            Wait(1000);
        }
        
        else if (Input.GetKeyDown("k")) {
            // Bake is one of the commands whose reply changes the scene: the baked object's
            // children get TransformToBaked called on them.
            Bake("bakingTray1", "kitchenStove", "counterTop");
        }
        else if (Input.GetKeyDown("l")) {
            Sprinkle("bakingTray1", "sugarShaker");
        }
        else if (Input.GetKeyDown("m")) {
            // Cut adds a fixed cutting pattern of "dice" to the body, so this key cannot ask for
            // any other pattern.
            Cut("broccoli1", "knife");
        }
        else if (Input.GetKeyDown("n")) {
            Beat("mediumBowl3", "whisk");
        }
        else if (Input.GetKeyDown("o")) {
            // Cover takes the lid as a separate argument. Uncover (key 3) sends only the covered
            // object and reads the lid name back from the reply.
            Cover("mediumBowl3","mediumBowlLid1");
        }
        else if (Input.GetKeyDown("p")) {
            // Flatten wraps this single name in a one-element JSON array before sending it.
            Flatten("doughClump1", "roller");
        }
        else if (Input.GetKeyDown("q")) {
            Flour("bakingTray1", "flourBag");
        }
        else if (Input.GetKeyDown("r")) {
            // The 150 travels as a bare number next to a fixed unit string of "C".
            BringToTemperature("mediumBowl3", 150);
        }
        else if (Input.GetKeyDown("s")) {
            // Fry adds a fixed heating mode and frying time of its own, so only the object and
            // stove names vary from this call.
            Fry("pot1", "kitchenStove","counterTop");
        }
        else if (Input.GetKeyDown("t")) {
            Grease("bakingTray1", "butterBag");
        }
        else if (Input.GetKeyDown("u")) {
            Grind("mediumBowl3", "pestle");
        }
        else if (Input.GetKeyDown("v")) {
            Mash("mediumBowl3", "masher");
        }
        else if (Input.GetKeyDown("w")) {
            Melt("mediumBowl3", "kitchenStove");
        }
        else if (Input.GetKeyDown("x")) {
            Mingle("mediumBowl3", "whisk");
        }
        else if (Input.GetKeyDown("y")) {
            Peel("onion1", "knife");
        }
        else if (Input.GetKeyDown("z")) {
            Refrigerate("mediumBowl3","refrigerator");
        }
        else if (Input.GetKeyDown("1")) {
            Seed("apple1","knife");
        }
        else if (Input.GetKeyDown("2"))
        {
            // PreheatOven sends its temperature under the keys "quantity" and "unit", not the
            // temperature key names that BringToTemperature uses.
            PreheatOven("kitchenStove",150);
        }
        else if (Input.GetKeyDown("3")) {
            Uncover("mediumBowl3");
        }
        else if (Input.GetKeyDown("0")) {
            // Key 0 sends the wash command with three names: the object, the sink and the
            // destination container.
            Wash("broccoli1","sink","counterTop");
        }
    }

    /// <summary>
    /// This is a generic reply handler. It logs the body and a fixed completion message whether or
    /// not the connection failed, because the error branch has no else.
    /// </summary>
    private IEnumerator onUpdateResponse(UnityWebRequest req)
    {
        // Yielding on the operation returned by SendWebRequest suspends the coroutine until the
        // transfer finishes, so every line after it sees a completed request.
        yield return req.SendWebRequest();
        // Only ConnectionError counts as a failure here. An HTTP error status (ProtocolError) or a
        // DataProcessingError falls through, and its body is logged just like a success.
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        }

        Debug.Log(req.downloadHandler.text);
        Debug.Log("Quavovik controller received response!");
        // Dispose frees the request's native buffers and handlers, so nothing may touch req after
        // this call.
        req.Dispose();
    }

/// <summary>
/// Sends a fixed position and yaw to the go-to-pose endpoint, the same endpoint LookAtPlayer uses.
/// The two differ only in where their numbers come from and in which reply handler they use.
/// </summary>
public void Move()
{
    string json = "{" +
    "\"position\":[-1,1]," +
    "\"yaw\":-1.57}";
    // UnityWebRequest.Put stores the string as the UTF-8 body in an upload handler. Setting the
    // method to POST afterwards keeps that body, which is a simple way to POST raw JSON.
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-go-to-pose", json);
    req.method = "POST";
    // Without this header the server would not be told that the body is JSON. Every command method
    // sets it the same way.
    req.SetRequestHeader("Content-Type", "application/json");
    // StartCoroutine runs the handler at once up to its first yield, so the request goes out in
    // this same frame and the reply is handled in a later one.
    StartCoroutine(onMoveResponse(req));
}

/// <summary>
/// Asks the server for a location of type mediumBowl. The string "?available-bowl" is sent exactly
/// as written, and the reply only reaches the shared handler that logs it.
/// </summary>
public void Location()
{
    string json = "{" +
    "\"availableLocation\": " +
    "\"?available-bowl\"" +
     ",\"type\": \"mediumBowl\"" + 
       ",\"kitchen\": null" +
     ",\"setWorldState\": false}";

    // This goes to the get-location endpoint, not a fetch endpoint, even though the reply is
    // handled by onFetchResponse.
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-get-location", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onFetchResponse(req));
}

/// <summary>
/// Joins the names between quote marks exactly as given, so a name containing a double quote or a
/// backslash would give an invalid body. For example, Portion("sugarBag","mediumBowl1",134)
/// produces {"containerWithIngredient": "sugarBag","targetContainer": "mediumBowl1","quantity":
/// 134,"kitchenStateIn": null,"setWorldState": false}.
/// </summary>
public void Portion(string ingContainer, string tarContainer, int quantity)
{
    string json = "{" +
      "\"containerWithIngredient\": " +
        "\"" + ingContainer + "\"" +
        ",\"targetContainer\": " +
        "\"" + tarContainer + "\"" +
        ",\"quantity\": " +
        quantity +
        ",\"kitchenStateIn\": null" +
      ",\"setWorldState\": false}";

    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-portion", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onFetchResponse(req));
}

/// <summary>
/// Asks the robot to fetch one named object. The body holds only the name plus the same null
/// kitchen state and false world-state flag that most commands send.
/// </summary>
public void Fetch(string obj)
{
    Debug.Log("Trying to fetch " + obj);
    string json = "{" +
        "\"object\":" +
        "\"" + obj + "\"" +
        ",\"kitchenStateIn\": null" +
        ",\"setWorldState\": false}";
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-fetch", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onFetchResponse(req));
}

/// <summary>
/// Sends the same body to the same fetch endpoint as Fetch, and even logs the same text. It differs
/// only in its reply handler, which makes the robot look at the user and play an explanation
/// afterwards.
/// </summary>
public void Substitute(string obj)
{
    Debug.Log("Trying to fetch " + obj);
    string json = "{" +
        "\"object\":" +
        "\"" + obj + "\"" +
        ",\"kitchenStateIn\": null" +
        ",\"setWorldState\": false}";
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-fetch", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onSubstituteResponse(req));
}

/// <summary>
/// Runs the explanation after the fetch reply arrives whether it succeeded or failed, because the
/// audio and look-at code sits outside the if/else.
/// </summary>
private IEnumerator onSubstituteResponse(UnityWebRequest req)
{
    yield return req.SendWebRequest();
    if (req.result == UnityWebRequest.Result.ConnectionError)
    {
        Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
    }
    else
    {
        Debug.Log(req.downloadHandler.text);
    }
    Debug.Log("Playing explanation now");

    // GameObject.Find returns only an active object with this exact name, so the scene must hold
    // an active object named "abe" with both RobotIKController and RobotAudioController on it.
    GameObject abe = GameObject.Find("abe");
    // Setting lookAtUser comes before the audio call, so the head-turn flag is already set when
    // the explanation starts in this frame.
    abe.GetComponent<RobotIKController>().lookAtUser = true;
    abe.GetComponent<RobotAudioController>().explainSubstitution();
    req.Dispose();
}

/// <summary>
/// Reorders axes from Unity's frame into the frame the simulator uses: the new x is Unity z, the
/// new y is minus Unity x, and the new z is Unity y (height). For example, (1, 2, 3) becomes (3,
/// -1, 2).
/// </summary>
public Vector3 unityToPybulletPosition(Vector3 unityPosition) {
    return new Vector3(unityPosition[2], -unityPosition[0], unityPosition[1]);
}

/// <summary>
/// Turns the robot in place to face the player. It sends the robot's current ground position, with
/// a new yaw, to the go-to-pose endpoint.
/// </summary>
public void LookAtPlayer()
{
    GameObject abe = GameObject.Find("abe");
    var abePosition = unityToPybulletPosition(abe.transform.position);
    // Only the first two converted components are kept, which are the ground-plane coordinates,
    // because the go-to-pose body takes a two-element position.
    var abePosition2D = new Vector2(abePosition[0], abePosition[1]);
    // float.ToString follows the current culture, so on systems that use a decimal comma a value
    // prints as "2,5". Replacing the comma turns it into "2.5", which is valid JSON.
    var currentX = abePosition2D[0].ToString().Replace(",",".");
    var currentY = abePosition2D[1].ToString().Replace(",", ".");
    // The player is found by the object name "PlayerController" and converted into the same frame
    // as the robot, so the two positions can be subtracted.
    var playerPosition = unityToPybulletPosition(GameObject.Find("PlayerController").transform.position);
    // Atan2(dy, dx) gives the heading in radians, from -π to π, measured in the converted ground
    // plane. For example, with the robot at (2, 1) and the player at (2, 3), dy is 2 and dx is 0,
    // so the angle is about 1.5708.
    var angle = Mathf.Atan2(playerPosition[1] - abePosition[1], playerPosition[0] - abePosition[0]);

    // The yaw gets the same decimal-comma replacement as the coordinates, so the whole body uses
    // dots whatever the system culture.
    var stringAngle = angle.ToString().Replace(",", ".");
    // With the example above the body reads {"position":[2,1],"yaw":1.5708...}, with the digits as
    // float.ToString prints them.
    string json = "{" +
    "\"position\":" +"[" + currentX + "," + currentY + "]"+ 
    ",\"yaw\":"+ stringAngle+"}";
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-go-to-pose", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onLookResponse(req));
}

/// <summary>
/// After the pose reply it always calls explainSubstitution, even after a connection error, so a
/// look-at followed by the explanation happens as one step.
/// </summary>
private IEnumerator onLookResponse(UnityWebRequest req)
{
    yield return req.SendWebRequest();
    if (req.result == UnityWebRequest.Result.ConnectionError)
    {
        Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
    }

    Debug.Log(req.downloadHandler.text);
    // The lookup depends on the same active "abe" object that onSubstituteResponse needs, but this
    // handler does not set lookAtUser.
    GameObject.Find("abe").GetComponent<RobotAudioController>().explainSubstitution();
    req.Dispose();
}

/// <summary>
/// Moves the contents of one named container into another. The source goes under
/// containerWithInputIngredients, and the reply is only logged.
/// </summary>
public void Transfer(String startContainer, String targetContainer) {
    string json = "{" +
        "\"containerWithInputIngredients\":"+
        "\"" + startContainer + "\"" + 
        ",\"targetContainer\":" +
        "\"" + targetContainer + "\"" + 
        ",\"kitchenStateIn\": null" +
        ",\"setWorldState\": false}";
    UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-transfer", json);
    req.method = "POST";
    req.SetRequestHeader("Content-Type", "application/json");
    StartCoroutine(onFetchResponse(req));
}

    /// <summary>
    /// Mixes the contents of a container with a named tool. Each argument becomes a quoted string
    /// in the body.
    /// </summary>
    public void Mix(String mixContainer, String mixingTool)
    {
        string json = "{" +
            "\"containerWithInputIngredients\":" +
            "\"" + mixContainer + "\"" +
            ",\"mixingTool\":" +
            "\"" + mixingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-mix", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFetchResponse(req));
    }

    /// <summary>
    /// Lines a baking tray with a named sheet of paper. The tray and the paper are sent under
    /// separate keys.
    /// </summary>
    public void Line(String bakingTray, String bakingPaper)
    {
        string json = "{" +
            "\"bakingTray\":" +
            "\"" + bakingTray + "\"" +
            ",\"bakingPaper\":" +
            "\"" + bakingPaper + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-line", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFetchResponse(req));
    }

    /// <summary>
    /// Shapes dough from a container onto a destination, such as a tray. The reply goes to the
    /// shared logging handler.
    /// </summary>
    public void Shape(String doughContainer, String destination)
    {
        string json = "{" +
            "\"containerWithDough\":" +
            "\"" + doughContainer + "\"" +
            ",\"destination\":" +
            "\"" + destination + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-shape", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFetchResponse(req));
    }

    /// <summary>
    /// Only this body has no kitchenStateIn or setWorldState key. It carries just the frame count,
    /// as a bare number.
    /// </summary>
    public void Wait(int frames)
    {
        string json = "{" +
            "\"frames\": " +
            frames +
            "}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-wait", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFetchResponse(req));
    }

    /// <summary>
    /// The extra space after the inputDestinationContainer value lies outside any string, so it is
    /// valid JSON whitespace. The reply goes to onBakeResponse, which changes the children of the
    /// baked object.
    /// </summary>
    public void Bake(String thingToBake, String oven, String inputDestination)
    {
        string json = "{" +
            "\"thingToBake\":" +
            "\"" + thingToBake + "\"" +
            ",\"oven\":" +
            "\"" + oven + "\"" + 
            ",\"inputDestinationContainer\": "+"\"" + inputDestination + "\""+" "+
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-bake", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        // The bake handler parses the reply without a try block, unlike most of the later
        // handlers.
        StartCoroutine(onBakeResponse(req));
    }

    /// <summary>
    /// The target goes under the key "object" and the shaker under "toppingContainer". The reply
    /// handler calls ToBeSprinkled on the children of the sprinkled object.
    /// </summary>
    public void Sprinkle(String targetObject, String toppingContainer)
    {
        string json = "{" +
            "\"object\":" +
            "\"" + targetObject + "\"" +
            ",\"toppingContainer\":" +
            "\"" + toppingContainer + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-sprinkle", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onSprinkleResponse(req));
    }

    /// <summary>
    /// Keeps the URL in a local variable so that the same string appears in the log and in the
    /// request. The cutting pattern is always "dice".
    /// </summary>
    public void Cut(String objectToCut, String cuttingTool) 
    {
        string url = "http://localhost:54321/abe-sim-command/to-cut";
        string json = "{" +
            "\"object\":" +
            "\"" + objectToCut + "\"" +
            ",\"cuttingTool\":" +
            "\"" + cuttingTool + "\"" + 
            ",\"cuttingPattern\": \"dice\""+ 
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Cut request: {url} {json}");
        
        UnityWebRequest req = UnityWebRequest.Put(url, json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onCutResponse(req));
    }

    /// <summary>
    /// Handles a reply in two levels. The outer body must be a JSON object with a "response" entry,
    /// whose value is parsed again to read the name of the cut object. The later handlers, from
    /// Cover down to Wash, repeat this layout and change only the key they read.
    /// </summary>
    private IEnumerator onCutResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        // Unlike the older handlers, this check also treats DataProcessingError as a failure and
        // logs req.error, which holds the text of the error, instead of a header.
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                // An empty body skips parsing and is reported on its own branch, so
                // DeserializeObject never sees an empty string.
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    // Parse the API response
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    // The outer dictionary is null when the body is the JSON literal null.
                    // ContainsKey stops a body without "response" from reaching the indexer.
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        // Parse the inner response JSON string
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        // The ?. covers a key whose value is JSON null, but a missing key makes
                        // the indexer throw KeyNotFoundException. That exception lands in the
                        // catch below.
                        string cutObject = innerResponse["cutObject"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(cutObject))
                        {
                            // Find sees only active objects with this exact name. The handler logs
                            // success only when the object is found, and changes nothing in the
                            // scene.
                            GameObject cutObjectGO = GameObject.Find(cutObject);
                            if (cutObjectGO != null)
                            {
                                Debug.Log("Object successfully cut: " + cutObject);
                            }
                        }
                    }
                    else
                    {
                        // This is reached when the body parsed but either was null or had no
                        // "response" key. The whole raw body is logged for inspection.
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        // Dispose sits outside the try, so it runs after every branch above, including a caught
        // exception.
        req.Dispose();
    }

    /// <summary>
    /// The tool goes under the short key "tool", not a beating-specific key. The reply is read
    /// through the same two-level parse as Cut.
    /// </summary>
    public void Beat(String beatContainer, String beatingTool)
    {
        string json = "{" +
            "\"containerWithIngredients\":" +
            "\"" + beatContainer + "\"" +
            ",\"tool\":" +
            "\"" + beatingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-beat", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onBeatResponse(req));
    }

    /// <summary>
    /// Checks only ConnectionError, logs a header in place of the error text and looks up no scene
    /// object. A body without "response", or an empty body, passes silently with no log line.
    /// </summary>
    private IEnumerator onBeatResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occurred: " + req.GetResponseHeader(""));
        }
        else
        {
            Debug.Log(req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        // The beaten container's name is only logged, because this handler never
                        // calls GameObject.Find.
                        string containerWithIngredientsBeaten = innerResponse["containerWithIngredientsBeaten"]?.ToString();
                        if (!string.IsNullOrEmpty(containerWithIngredientsBeaten))
                        {
                            Debug.Log("Container successfully beaten: " + containerWithIngredientsBeaten);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The covered object goes under "object" and the lid under "cover". The reply handler reads
    /// back only the covered object.
    /// </summary>
    public void Cover(String objectToCover, String coverObject)
    {
        string json = "{" +
            "\"object\":" +
            "\"" + objectToCover + "\"" +
            ",\"cover\":" +
            "\"" + coverObject + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending cover request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-cover", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onCoverResponse(req));
    }

    /// <summary>
    /// Uses the same two-level parse as the cut handler. Only the "coveredObject" name is read, and
    /// the lid named in the request is not checked here.
    /// </summary>
    private IEnumerator onCoverResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        // A present key with a null value gives null here and skips the lookup. A
                        // missing key throws and is reported as a parsing error.
                        string coveredObject = innerResponse["coveredObject"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(coveredObject))
                        {
                            GameObject coveredObjectGO = GameObject.Find(coveredObject);
                            if (coveredObjectGO != null)
                            {
                                Debug.Log("Object successfully covered: " + coveredObject);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The portion is sent as a one-element array, so Flatten("doughClump1","roller") gives
    /// "portion":["doughClump1"]. The tool is a plain string.
    /// </summary>
    public void Flatten(String objectToFlatten, String flatteningTool)
    {
        string json = "{" +
            "\"portion\":" +
            "[\"" + objectToFlatten + "\"]" +
            ",\"flatteningTool\":" +
            "\"" + flatteningTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending flatten request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-flatten", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFlattenResponse(req));
    }

    /// <summary>
    /// Reads a container name from the reply, not the flattened object, so the log names where the
    /// flattened items ended up.
    /// </summary>
    private IEnumerator onFlattenResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string containerWithFlattenedItems = innerResponse["containerWithFlattenedItems"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithFlattenedItems))
                        {
                            GameObject containerGO = GameObject.Find(containerWithFlattenedItems);
                            if (containerGO != null)
                            {
                                Debug.Log("Object successfully flattened in container: " + containerWithFlattenedItems);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Floures a container with a named ingredient. The request is logged before it is sent.
    /// </summary>
    public void Flour(String containerToFlour, string ingredientToFlourWith)
    {
        string json = "{" +
            "\"containerToFlour\":" +
            "\"" + containerToFlour + "\"" +
            ",\"ingredientToFlourWith\":" +
            "\"" + ingredientToFlourWith + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending flour request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-flour", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFlourResponse(req));
    }

    /// <summary>
    /// The reply key is "flouredContainer". Every other part of the parse and the error handling
    /// matches the cut handler.
    /// </summary>
    private IEnumerator onFlourResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string flouredContainer = innerResponse["flouredContainer"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(flouredContainer))
                        {
                            GameObject containerGO = GameObject.Find(flouredContainer);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully floured: " + flouredContainer);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The int goes in as a bare number and the unit as a fixed string, so
    /// BringToTemperature("mediumBowl3", 150) sends
    /// "temperatureQuantity":150,"temperatureUnit":"C".
    /// </summary>
    public void BringToTemperature(String containerWithIngredients, int temperatureQuantity)
    {
        string json = "{" +
            "\"containerWithIngredients\":" +
            "\"" + containerWithIngredients + "\"" +
            ",\"temperatureQuantity\":" +
            temperatureQuantity +
            ",\"temperatureUnit\":" +
            "\"C\"" +  // Temperature unit is always in Celsius in the JSON states
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending bring to temperature request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-bring-to-temperature", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onBringToTemperatureResponse(req));
    }

    /// <summary>
    /// The reply names the container under "containerWithIngredients", the same key that the
    /// request used.
    /// </summary>
    private IEnumerator onBringToTemperatureResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        // This local variable exists only inside the coroutine. It holds the name
                        // from the reply, not the argument that BringToTemperature sent.
                        string containerWithIngredients = innerResponse["containerWithIngredients"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithIngredients))
                        {
                            GameObject containerGO = GameObject.Find(containerWithIngredients);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully brought to temperature: " + containerWithIngredients);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The heating mode "low" and the time of 30 "min" are fixed in the body. The 30 is joined in
    /// without quote marks, so it arrives as a JSON number.
    /// </summary>
    public void Fry(String thingToFry, String stoveToFryOn, String inputDestination)
    {
        string json = "{" +
            "\"thingToFry\":" +
            "\"" + thingToFry + "\"" +
            ",\"stoveToFryOn\":" +
            "\"" + stoveToFryOn + "\"" +
            ",\"heatingMode\": " +
            "\"low\"" + 
            ",\"timeToFryQuantity\": " +
            "30" +
            ",\"timeToFryUnit\": "+
            "\"min\""+
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending fry request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-fry", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onFryResponse(req));

    }

    /// <summary>
    /// Parses the reply in three levels with no try block: the outer body, then "response", then
    /// its "kitchenStateOut". It then runs the baked-state change on the children of the object
    /// named by "thingFried".
    /// </summary>
    private IEnumerator onFryResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occurred: " + req.GetResponseHeader(""));
        }
        else
        {
            Debug.Log(req.downloadHandler.text);
            var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
            // Indexing "response" and then "kitchenStateOut" throws if either key is missing.
            // Because this handler has no catch, the exception ends the coroutine.
            var fryResult = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(apiResponse["response"].ToString());
            var newKitchenState =Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(fryResult["kitchenStateOut"].ToString());
            GameObject kitchenLoader = GameObject.Find("KitchenLoader");
            
            // Find needs an active object whose name matches the reply's "thingFried" value
            // exactly.
            GameObject item = GameObject.Find(fryResult["thingFried"].ToString());
            // childCount counts only direct children, so the loop never reaches objects nested
            // deeper under the fried item.
            int nrOfChildren = item.transform.childCount;
            for (int i = 0; i < nrOfChildren; ++i)
            {
                try
                {
                    // Children without a TransformToBaked component make this call throw
                    // NullReferenceException. The empty catch swallows it, so the loop goes on to
                    // the remaining children.
                    item.transform.GetChild(i).GetComponent<TransformToBaked>().transformToBaked();
                }
                catch (NullReferenceException)
                {
                }

            }
        }

        req.Dispose();
    }

    /// <summary>
    /// Logs the pose reply and ends. The body is logged even after a connection error, because
    /// there is no else.
    /// </summary>
    private IEnumerator onMoveResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        }

        Debug.Log(req.downloadHandler.text);
        req.Dispose();
    }


    /// <summary>
    /// Shared by eight command methods: Location, Portion, Fetch, Transfer, Mix, Line, Shape and
    /// Wait. It only logs the body on success and the failure otherwise, so these commands never
    /// change the scene.
    /// </summary>
    private IEnumerator onFetchResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        }
        else {
            Debug.Log(req.downloadHandler.text);
        }
        req.Dispose();
    }

    /// <summary>
    /// Does the same three-level parse as the fry handler, but reads the object's name from
    /// "thingBaked". It then asks each direct child to switch to its baked form.
    /// </summary>
    private IEnumerator onBakeResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        } else
        {
            Debug.Log(req.downloadHandler.text);
            var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
            var bakingResult = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(apiResponse["response"].ToString());
            var newKitchenState =Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(bakingResult["kitchenStateOut"].ToString());
            GameObject kitchenLoader = GameObject.Find("KitchenLoader");
            
            // The key read here is "thingBaked", while the fry handler reads "thingFried". Both go
            // on to the same TransformToBaked call.
            GameObject item = GameObject.Find(bakingResult["thingBaked"].ToString());
            int nrOfChildren = item.transform.childCount;
            for (int i = 0; i < nrOfChildren; ++i)
            {
                try
                {
                    // Any child without the component is skipped through the empty catch, so a mix
                    // of baked and plain children is handled in a single pass.
                    item.transform.GetChild(i).GetComponent<TransformToBaked>().transformToBaked();
                }
                catch (NullReferenceException)
                {
                }

            }
        }
        req.Dispose();
    }

    /// <summary>
    /// Reads "sprinkledObject" from the reply and calls beSprinkled on every direct child that has
    /// a ToBeSprinkled component.
    /// </summary>
    private IEnumerator onSprinkleResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        if (req.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Network error has occured: " + req.GetResponseHeader(""));
        } else
        {
            Debug.Log(req.downloadHandler.text);
            var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
            var sprinkleResult = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(apiResponse["response"].ToString());
            var newKitchenState =Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(sprinkleResult["kitchenStateOut"].ToString());
            GameObject item = GameObject.Find(sprinkleResult["sprinkledObject"].ToString());
            
            int nrOfChildren = item.transform.childCount;
            for (int i = 0; i < nrOfChildren; ++i)
            {
                try
                {
                    // A NullReferenceException from a child without ToBeSprinkled is swallowed, so
                    // the remaining children are still sprinkled.
                    item.transform.GetChild(i).GetComponent<ToBeSprinkled>().beSprinkled();
                }
                catch (NullReferenceException)
                {
                }

            }
            GameObject kitchenLoader = GameObject.Find("KitchenLoader");
        }
        req.Dispose();
    }

    /// <summary>
    /// Greases a container with a named ingredient. The two names are sent under keys that mirror
    /// Flour's.
    /// </summary>
    public void Grease(String containerToGrease, string ingredientToGreaseWith)
    {
        string json = "{" +
            "\"containerToGrease\":" +
            "\"" + containerToGrease + "\"" +
            ",\"ingredientToGreaseWith\":" +
            "\"" + ingredientToGreaseWith + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending grease request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-grease", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onGreaseResponse(req));
    }

    /// <summary>
    /// The reply key is "greasedContainer". The parse and the error branches match the cut handler.
    /// </summary>
    private IEnumerator onGreaseResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string greasedContainer = innerResponse["greasedContainer"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(greasedContainer))
                        {
                            GameObject containerGO = GameObject.Find(greasedContainer);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully greased: " + greasedContainer);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The container and the grinding tool go under keys specific to grinding. The request is
    /// logged before it is sent.
    /// </summary>
    public void Grind(String containerWithIngredientsToBeGround, string grindingTool)
    {
        string json = "{" +
            "\"containerWithIngredientsToBeGround\":" +
            "\"" + containerWithIngredientsToBeGround + "\"" +
            ",\"grindingTool\":" +
            "\"" + grindingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending grind request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-grind", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onGrindResponse(req));
    }

    /// <summary>
    /// Reads "containerWithGroundIngredients" and looks it up in the scene only to log success.
    /// </summary>
    private IEnumerator onGrindResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string containerWithGroundIngredients = innerResponse["containerWithGroundIngredients"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithGroundIngredients))
                        {
                            GameObject containerGO = GameObject.Find(containerWithGroundIngredients);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully ground: " + containerWithGroundIngredients);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The parameter is named containerWithIngredients, but the body key is
    /// containerWithInputIngredients, the key Mix and Transfer also use.
    /// </summary>
    public void Mash(String containerWithIngredients, string mashingTool)
    {
        string json = "{" +
            "\"containerWithInputIngredients\":" +
            "\"" + containerWithIngredients + "\"" +
            ",\"mashingTool\":" +
            "\"" + mashingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending mash request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-mash", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onMashResponse(req));
    }

    /// <summary>
    /// The reply names the mashed result under "mashedIngredient", and that name is what is looked
    /// up in the scene.
    /// </summary>
    private IEnumerator onMashResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string mashedIngredient = innerResponse["mashedIngredient"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(mashedIngredient))
                        {
                            GameObject mashedGO = GameObject.Find(mashedIngredient);
                            if (mashedGO != null)
                            {
                                Debug.Log("Container successfully mashed: " + mashedIngredient);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The melting tool can be an appliance such as the stove, as the key w shows. It goes under
    /// "meltingTool".
    /// </summary>
    public void Melt(String containerWithInputIngredients, string meltingTool)
    {
        string json = "{" +
            "\"containerWithInputIngredients\":" +
            "\"" + containerWithInputIngredients + "\"" +
            ",\"meltingTool\":" +
            "\"" + meltingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending melt request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-melt", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onMeltResponse(req));
    }

    /// <summary>
    /// Reads "containerWithMeltedIngredients" and, when that object exists, walks its direct
    /// children.
    /// </summary>
    private IEnumerator onMeltResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string containerWithMeltedIngredients = innerResponse["containerWithMeltedIngredients"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithMeltedIngredients))
                        {
                            GameObject containerGO = GameObject.Find(containerWithMeltedIngredients);
                            if (containerGO != null)
                            {
                                Debug.Log("Container with ingredients successfully melted: " + containerWithMeltedIngredients);
                                int itemCount = containerGO.transform.childCount;
                                for (int i = 0; i < itemCount; ++i)
                                {
                                    try
                                    {
                                        var childItem = containerGO.transform.GetChild(i);
                                    }
                                    catch (NullReferenceException)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Mingle uses the same input key as Mix, with its own tool key and endpoint.
    /// </summary>
    public void Mingle(String containerWithInputIngredients, string minglingTool)
    {
        string json = "{" +
            "\"containerWithInputIngredients\":" +
            "\"" + containerWithInputIngredients + "\"" +
            ",\"minglingTool\":" +
            "\"" + minglingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending mingle request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-mingle", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onMingleResponse(req));
    }

    /// <summary>
    /// Reads "containerWithMixture" from the reply and walks that container's direct children when
    /// it is found.
    /// </summary>
    private IEnumerator onMingleResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string containerWithMixture = innerResponse["containerWithMixture"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithMixture))
                        {
                            GameObject containerGO = GameObject.Find(containerWithMixture);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully mingled: " + containerWithMixture);
                                int itemCount = containerGO.transform.childCount;
                                for (int i = 0; i < itemCount; ++i)
                                {
                                    try
                                    {
                                        var childItem = containerGO.transform.GetChild(i);
                                    }
                                    catch (NullReferenceException)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The object goes under "inputIngredient", the same key that Seed uses, and the tool goes
    /// under "peelingTool".
    /// </summary>
    public void Peel(String objectToPeel, string peelingTool)
    {
        string json = "{" +
            "\"inputIngredient\":" +
            "\"" + objectToPeel + "\"" +
            ",\"peelingTool\":" +
            "\"" + peelingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending peel request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-peel", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onPeelResponse(req));
    }

    /// <summary>
    /// Reads two names from the reply: the peeled ingredient and where its peel went.
    /// </summary>
    private IEnumerator onPeelResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string peeledIngredient = innerResponse["peeledIngredient"]?.ToString();
                        string peelOfIngredient = innerResponse["peelOfIngredient"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(peeledIngredient))
                        {
                            GameObject peeledGO = GameObject.Find(peeledIngredient);
                            if (peeledGO != null)
                            {
                                Debug.Log("Object successfully peeled: " + peeledIngredient);
                            }
                        
                            // This check is nested inside the peeled-ingredient branch, so the
                            // peel name is logged only when the peeled name is present too.
                            if (!string.IsNullOrEmpty(peelOfIngredient))
                            {
                                GameObject peelGO = GameObject.Find(peelOfIngredient);
                                if (peelGO != null)
                                {
                                    Debug.Log("Peels placed in: " + peelOfIngredient);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Sends the container and the refrigerator as two names. The reply reports the container under
    /// a temperature-related key.
    /// </summary>
    public void Refrigerate(String containerWithIngredients, string refrigerator)
    {
        string json = "{" +
            "\"containerWithIngredients\":" +
            "\"" + containerWithIngredients + "\"" +
            ",\"refrigerator\":" +
            "\"" + refrigerator + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending refrigerate request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-refrigerate", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onRefrigerateResponse(req));
    }

    /// <summary>
    /// The reply key is "containerWithIngredientsAtTemperature", not a name containing
    /// "refrigerated", so the lookup has to use exactly this key.
    /// </summary>
    private IEnumerator onRefrigerateResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string containerWithIngredientsAtTemperature = innerResponse["containerWithIngredientsAtTemperature"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(containerWithIngredientsAtTemperature))
                        {
                            GameObject containerGO = GameObject.Find(containerWithIngredientsAtTemperature);
                            if (containerGO != null)
                            {
                                Debug.Log("Container successfully refrigerated: " + containerWithIngredientsAtTemperature);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Works like Peel, with "seedingTool" as the tool key. The reply names both the seeded
    /// ingredient and the seeds.
    /// </summary>
    public void Seed(String objectToSeed, string seedingTool)
    {
        string json = "{" +
            "\"inputIngredient\":" +
            "\"" + objectToSeed + "\"" +
            ",\"seedingTool\":" +
            "\"" + seedingTool + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending seed request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-seed", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onSeedResponse(req));
    }

    /// <summary>
    /// Reads "seededIngredient" and "seedOfIngredient". The seeds are logged only inside the branch
    /// for a present seeded name.
    /// </summary>
    private IEnumerator onSeedResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string seededIngredient = innerResponse["seededIngredient"]?.ToString();
                        string seedOfIngredient = innerResponse["seedOfIngredient"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(seededIngredient))
                        {
                            GameObject seededGO = GameObject.Find(seededIngredient);
                            if (seededGO != null)
                            {
                                Debug.Log("Object successfully seeded: " + seededIngredient);
                            }
                        
                            if (!string.IsNullOrEmpty(seedOfIngredient))
                            {
                                GameObject seedsGO = GameObject.Find(seedOfIngredient);
                                if (seedsGO != null)
                                {
                                    Debug.Log("Seeds placed in: " + seedOfIngredient);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// The temperature goes in as a bare number under "quantity" with the unit under "unit". For
    /// example, PreheatOven("kitchenStove",150) sends "quantity":150,"unit":"C".
    /// </summary>
    public void PreheatOven(String oven, int temperature)
    {
        string json = "{" +
            "\"oven\":" +
            "\"" + oven + "\"" +
            ",\"quantity\":" +
            temperature +
            ",\"unit\":" +
            "\"C\"" +  // Temperature unit is always in Celsius in the JSON states
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.Log($"Sending preheat oven request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-preheat-oven", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onPreheatOvenResponse(req));
    }

    /// <summary>
    /// Reads "preheatedOven" from the reply and logs it when an active object has that name.
    /// </summary>
    private IEnumerator onPreheatOvenResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string preheatedOven = innerResponse["preheatedOven"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(preheatedOven))
                        {
                            GameObject ovenGO = GameObject.Find(preheatedOven);
                            if (ovenGO != null)
                            {
                                Debug.Log("Oven successfully preheated: " + preheatedOven);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Sends only the object to uncover. The server picks the lid, and the reply names it under
    /// "cover".
    /// </summary>
    public void Uncover(String objectToUncover)
    {
        string json = "{" +
            "\"object\":" +
            "\"" + objectToUncover + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending uncover request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-uncover", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onUncoverResponse(req));
    }

    /// <summary>
    /// Reads both the uncovered object and the cover that was removed. The cover is checked only
    /// when the uncovered name is present.
    /// </summary>
    private IEnumerator onUncoverResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string uncoveredObject = innerResponse["uncoveredObject"]?.ToString();
                        string cover = innerResponse["cover"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(uncoveredObject))
                        {
                            GameObject uncoveredGO = GameObject.Find(uncoveredObject);
                            if (uncoveredGO != null)
                            {
                                Debug.Log("Object successfully uncovered: " + uncoveredObject);
                            }
                        
                            if (!string.IsNullOrEmpty(cover))
                            {
                                GameObject coverGO = GameObject.Find(cover);
                                if (coverGO != null)
                                {
                                    Debug.Log("Cover removed: " + cover);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        req.Dispose();
    }

    /// <summary>
    /// Sends the object, the sink and the destination container. The destination goes under
    /// inputDestinationContainer, the same key that Bake uses.
    /// </summary>
    public void Wash(String thingToWash, String sink, String inputDestination)
    {
        string json = "{" +
            "\"thingToWash\":" +
            "\"" + thingToWash + "\"" +
            ",\"sink\":" +
            "\"" + sink + "\"" +
            ",\"inputDestinationContainer\":" +
            "\"" + inputDestination + "\"" +
            ",\"kitchenStateIn\": null" +
            ",\"setWorldState\": false}";

        Debug.LogError($"Sending wash request: {json}");
        
        UnityWebRequest req = UnityWebRequest.Put("http://localhost:54321/abe-sim-command/to-wash", json);
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json");
        StartCoroutine(onWashResponse(req));
    }

    /// <summary>
    /// Reads "thingWashed" and "outputDestinationContainer". The destination is logged only inside
    /// the branch for a present washed name.
    /// </summary>
    private IEnumerator onWashResponse(UnityWebRequest req)
    {
        yield return req.SendWebRequest();
        
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.DataProcessingError)
        {
            Debug.LogError("Network error has occurred: " + req.error);
        }
        else
        {
            Debug.Log("Raw response: " + req.downloadHandler.text);
            
            try
            {
                if (!string.IsNullOrEmpty(req.downloadHandler.text))
                {
                    var apiResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(req.downloadHandler.text);
                    
                    if (apiResponse != null && apiResponse.ContainsKey("response"))
                    {
                        var innerResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                            apiResponse["response"].ToString());
                        
                        string thingWashed = innerResponse["thingWashed"]?.ToString();
                        // The reply names the destination under an output key, which can differ
                        // from the inputDestinationContainer that the request sent.
                        string outputDestination = innerResponse["outputDestinationContainer"]?.ToString();
                        
                        if (!string.IsNullOrEmpty(thingWashed))
                        {
                            GameObject washedGO = GameObject.Find(thingWashed);
                            if (washedGO != null)
                            {
                                Debug.Log("Object successfully washed: " + thingWashed);
                            }
                        
                            if (!string.IsNullOrEmpty(outputDestination))
                            {
                                GameObject destGO = GameObject.Find(outputDestination);
                                if (destGO != null)
                                {
                                    Debug.Log("Washed item placed in: " + outputDestination);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Invalid JSON structure: " + req.downloadHandler.text);
                    }
                }
                else
                {
                    Debug.LogError("Empty response received from API");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("JSON parsing error: " + e.Message);
                Debug.LogError("Response that caused the error: " + req.downloadHandler.text);
            }
        }
        
        // Dispose is the last step on every path through this coroutine, so the request is
        // released whether the reply parsed, failed or never arrived.
        req.Dispose();
    }


}
