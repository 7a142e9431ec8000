/*
 * Holds a free-text type label and a set of yes/no affordance flags, all false by default, that
 * other components read from an object. Many flags come in pairs such as canCut and cuttable, one
 * for each side of an action.
 */
using UnityEngine;

//defines tags for each object
//probably should be on each parent object only
public class TagProvider : MonoBehaviour
{
    /// <summary>
    /// Stays "Not Set" until a value is assigned in the Inspector or by code.
    /// </summary>
    public string type = "Not Set";
    /// <summary>
    /// Read by simGrabDetector to decide whether an object entering a hand's trigger counts as
    /// graspable and is added to that hand's list.
    /// </summary>
    public bool graspable = false;
    public bool canContain = false;
    public bool pourable = false;
    public bool pullable = false;
    public bool clopenable = false;
    public bool canSupport = false;
    public bool canBeBaked = false;
    public bool bakeable = false;
    public bool canFry = false;
    public bool fryable = false;
    public bool canBeSprinkled = false;
    public bool canBeSpreadUpon = false;
    public bool canSpread = false;
    public bool canFlatten = false;
    public bool flattenable = false;
    public bool canGrind = false;
    public bool grindable = false;
    public bool absorbable = false;
    public bool canAbsorb = false;
    public bool sticky = false;
    public bool consumable = false;
    public bool canMix = false;
    public bool mixable = false;
    public bool crackable = false;
    public bool temperatureUpdateable = false;
    public bool canRefrigerate = false;
    public bool transportable = false;
    public bool immobile = false;
    public bool canPortion = false;
    public bool canSprinkle = false;
    public bool canBake = false;
    public bool canLine = false;
    public bool lineable = false;
    public bool canCover = false;
    public bool coverable = false;
    public bool cuttable = false;
    public bool canCut = false;
    public bool canPeel = false;
    public bool peelable = false;
    public bool seedable = false;
    public bool canSeed = false;
    public bool mashable = false;
    public bool canMash = false;
    public bool sliceable = false;
    public bool canSlice = false;
    public bool canSkim = false;
    public bool skimmable = false;
    public bool slicable = false;
    public bool shapeable = false;
    public bool isRobot = false;
}
