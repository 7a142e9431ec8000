/*
 * Records the player's and both hands' poses each time logEvent is called with a grabbed item's
 * name, and writes them as JSON when the P key is pressed. ParserEvent takes a local timestamp and
 * the three poses when it is constructed, and ParserLogger keeps each event in a serialized list
 * that other code fills through logEvent. Update checks for the key every frame, and createJson
 * writes the whole list as one line. The list is never cleared, so each press appends the full
 * history again, not just the new events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable()]
public class ParserEvent
{
    public String timeStamp;
    /// <summary>
    /// Private but serialized, so JsonUtility still writes it; code outside reads and sets it
    /// through the GrabbedItem property.
    /// </summary>
    [SerializeField]
    private String grabbedItem;
    public Vector3 playerPosition;
    public Quaternion playerOrientation;
    public Vector3 rightHandPosition;
    public Quaternion rightHandOrientation;
    public Vector3 leftHandPosition;
    public Quaternion leftHandOrientation;

    public string GrabbedItem { get { return grabbedItem; } set { grabbedItem = value; } }


    public ParserEvent(string pGrabbedItem, Vector3 pPlayerPosition, Quaternion pPlayerOrientation, Vector3 pRightHandPosition, Quaternion pRightHandOrientation, Vector3 pLeftHandPosition, Quaternion pLeftHandOrientation)
    {
        // The "o" round-trip format gives an ISO 8601 string with fractional seconds and the local
        // time offset.
        this.timeStamp = DateTime.Now.ToString("o");
        this.grabbedItem = pGrabbedItem;
        this.playerPosition = pPlayerPosition;
        this.playerOrientation = pPlayerOrientation;
        this.rightHandPosition = pRightHandPosition;
        this.rightHandOrientation = pRightHandOrientation;
        this.leftHandPosition = pLeftHandPosition;
        this.leftHandOrientation = pLeftHandOrientation;
    }
}

public class ParserLogger : MonoBehaviour
{
    [SerializeField]
    private List<ParserEvent> events;

    public GameObject rightHand;
    public GameObject leftHand;
    public GameObject player;

    public List<ParserEvent> Events { get { return events; } set { events = value; } } 

    private void createJson()
    {
        // JsonUtility cannot serialize a bare list, so the array brackets and commas are added by
        // hand around each event's JSON.
        string parserJson = "[";

        foreach (var e in events)
        {
            parserJson += JsonUtility.ToJson(e);
            parserJson += ",";
            
        }
        // Removes the trailing comma; with no events the string is only "[", so nothing is cut and
        // the result is "[]".
        if (parserJson.Length > 1)
        {
            parserJson = parserJson.Substring(0, parserJson.Length - 1);
        }
        parserJson += "]";

        // The relative path resolves against the process's working directory, and AppendText
        // creates the file if it does not exist.
        StreamWriter writer = File.AppendText("parserJson.txt");
        writer.WriteLine(parserJson);
        writer.Close();
    }
    public void logEvent(string grabbedItem)
    {
        // Reads world positions and rotations at call time, so player, rightHand and leftHand must
        // be assigned first.
        ParserEvent newEvent = new ParserEvent(grabbedItem, player.transform.position, player.transform.rotation, this.rightHand.transform.position,this.rightHand.transform.rotation, this.leftHand.transform.position,this.leftHand.transform.rotation);

        this.events.Add(newEvent);
    }
    private  void Update()
    {
        if( Input.GetKeyDown("p"))
        {
            this.createJson();
        }
    }
}
