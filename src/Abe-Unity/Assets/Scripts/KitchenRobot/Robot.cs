/*
 * Describes a robot as nested property bags on top of KitchenObject; every nested class holds only
 * auto-properties and no logic. Capability flags and their configuration sit under fn, runtime
 * per-effector state under customStateVariables, and four per-joint tables share one set of 18
 * joint names. Member names are the exact lower-case, underscored key spellings, with @base
 * escaping the C# keyword base, so any name-based mapping depends on them. Several classes differ
 * only in shape for different parents, such as Grasping versus Grasping3, or the string and list
 * variants of the shaping types.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Robot : KitchenObject
{
    /// <summary>
    /// Its grasping is a Grasping3, which holds only the intent and actual grasp lists, whereas
    /// fn.grasping is the fuller Grasping with effectors, radii and link mapping.
    /// </summary>
    public CustomStateVariables customStateVariables { get; set; }
    public Fn fn { get; set; }
    /// <summary>
    /// jointPositions, jointVelocities and jointAppliedTorques hold one double per joint, while
    /// jointReactionForces holds a list per joint; all four use the same 18 names, so one set of
    /// names covers every table.
    /// </summary>
    public JointPositions jointPositions { get; set; }
    public JointVelocities jointVelocities { get; set; }
    public JointReactionForces jointReactionForces { get; set; }
    public JointAppliedTorques jointAppliedTorques { get; set; }

    /// <summary>
    /// Keyed by the link names base_yaw, hand_right_roll and hand_left_roll, which are the same
    /// keys BaseLink uses; here each value is a double rather than a string.
    /// </summary>
    public class AccelerationLimitSquared
    {
        public double base_yaw { get; set; }
        public double hand_right_roll { get; set; }
        public double hand_left_roll { get; set; }
    }

    /// <summary>
    /// Both members are object, so a stored value may be a number, list, nested structure or null,
    /// and readers have to test the runtime type before use.
    /// </summary>
    public class Action
    {
        public object hand_left { get; set; }
        public object hand_right { get; set; }
    }

    /// <summary>
    /// Pairs a Mode with a VariablePath over the same keys: for grasping and shaping, Mode holds
    /// one string per hand while VariablePath holds a list of strings per hand; for base and both
    /// hands, the two share the Base, HandRight and HandLeft types.
    /// </summary>
    public class Actuator
    {
        public Mode mode { get; set; }
        public VariablePath variablePath { get; set; }
    }

    /// <summary>
    /// One list of names per effector (base, hand_left, hand_right); neither contents nor order are
    /// constrained here.
    /// </summary>
    public class AvailableDoFs
    {
        public List<string> @base { get; set; }
        public List<string> hand_left { get; set; }
        public List<string> hand_right { get; set; }
    }

    /// <summary>
    /// Has the same three string lists as HandLeft and HandRight, but without clopeningAction; it
    /// is used for both Mode.base and VariablePath.base.
    /// </summary>
    public class Base
    {
        public List<string> target { get; set; }
        public List<string> positionInLink { get; set; }
        public List<string> orientationInLink { get; set; }
    }

    public class BaseLink
    {
        public string base_yaw { get; set; }
        public string hand_left_roll { get; set; }
        public string hand_right_roll { get; set; }
    }

    /// <summary>
    /// Serves as both fn.clopening and customStateVariables.clopening, so either place can carry
    /// both the action and the clopeningEFs list.
    /// </summary>
    public class Clopening
    {
        public Action action { get; set; }
        public List<string> clopeningEFs { get; set; }
    }

    public class CustomStateVariables
    {
        public Timing timing { get; set; }
        public Clopening clopening { get; set; }
        public Grasping3 grasping { get; set; }
        public ProcessGardening processGardening { get; set; }
        public KinematicControl kinematicControl { get; set; }
    }

    public class EfBaseLink
    {
        public string hand_left { get; set; }
        public string hand_right { get; set; }
    }

    public class EfLink
    {
        public string hand_left { get; set; }
        public string hand_right { get; set; }
        public string @base { get; set; }
    }

    /// <summary>
    /// Holds seven boolean flags next to eight configuration objects, and the two are independent.
    /// Nothing ties canGrasp to grasping being non-null, canTime has no matching object, and
    /// maxForce and mass have no flag, so each object needs its own null check.
    /// </summary>
    public class Fn
    {
        public bool canClopen { get; set; }
        public bool canGrasp { get; set; }
        public bool canMotionPlan { get; set; }
        public bool kinematicallyControlable { get; set; }
        public bool processGardener { get; set; }
        public bool canShape { get; set; }
        public bool canTime { get; set; }
        public Clopening clopening { get; set; }
        public Grasping grasping { get; set; }
        public Shaping shaping { get; set; }
        public ProcessGardening processGardening { get; set; }
        public MotionPlanning motionPlanning { get; set; }
        public KinematicControl kinematicControl { get; set; }
        public MaxForce maxForce { get; set; }
        public Mass mass { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance can only be present or null and carries no contents.
    /// </summary>
    public class Garden
    {
    }

    /// <summary>
    /// effectors names the hands, activation and deactivation radii are separate per-hand doubles,
    /// and link2EF gives one string per roll link. intendToGrasp and actuallyGrasping have the same
    /// types as in Grasping3, which holds only those two.
    /// </summary>
    public class Grasping
    {
        public IntendToGrasp intendToGrasp { get; set; }
        public ActuallyGrasping actuallyGrasping { get; set; }
        public List<string> effectors { get; set; }
        public GraspingActivationRadius graspingActivationRadius { get; set; }
        public GraspingDeactivationRadius graspingDeactivationRadius { get; set; }
        public Link2EF link2EF { get; set; }
    }

    /// <summary>
    /// List-per-hand variant, used as VariablePath.grasping.
    /// </summary>
    public class Grasping2
    {
        public List<string> hand_left { get; set; }
        public List<string> hand_right { get; set; }
    }

    /// <summary>
    /// State-only variant, used as CustomStateVariables.grasping.
    /// </summary>
    public class Grasping3
    {
        public IntendToGrasp intendToGrasp { get; set; }
        public ActuallyGrasping actuallyGrasping { get; set; }
    }

    /// <summary>
    /// Single-string-per-hand variant, used as Mode.grasping.
    /// </summary>
    public class Grasping4
    {
        public string hand_left { get; set; }
        public string hand_right { get; set; }
    }

    /// <summary>
    /// One double per hand; nothing here relates it to GraspingDeactivationRadius, which has the
    /// identical shape.
    /// </summary>
    public class GraspingActivationRadius
    {
        public double hand_left { get; set; }
        public double hand_right { get; set; }
    }

    public class GraspingDeactivationRadius
    {
        public double hand_left { get; set; }
        public double hand_right { get; set; }
    }

    /// <summary>
    /// HandLeft and HandRight have identical members but are separate types, so a member added to
    /// one does not appear on the other.
    /// </summary>
    public class HandLeft
    {
        public List<string> target { get; set; }
        public List<string> positionInLink { get; set; }
        public List<string> orientationInLink { get; set; }
        public List<string> clopeningAction { get; set; }
    }

    public class HandRight
    {
        public List<string> target { get; set; }
        public List<string> positionInLink { get; set; }
        public List<string> orientationInLink { get; set; }
        public List<string> clopeningAction { get; set; }
    }

    /// <summary>
    /// Per-hand lists of untyped elements; ActuallyGrasping below has the same shape.
    /// </summary>
    public class IntendToGrasp
    {
        public List<object> hand_left { get; set; }
        public List<object> hand_right { get; set; }
    }

    public class ActuallyGrasping
    {
        public List<object> hand_left { get; set; }
        public List<object> hand_right { get; set; }
    }

    /// <summary>
    /// One double per joint. Each name reads parent_to_child; for example, base_yaw_to_head joins
    /// base_yaw and head. The first 4 names are base and head joints, then come 7 for the right
    /// hand and 7 for the left, 18 in all, and JointPositions and JointVelocities repeat them
    /// exactly.
    /// </summary>
    public class JointAppliedTorques
    {
        public double world_to_base_x { get; set; }
        public double base_x_to_base_y { get; set; }
        public double base_y_to_base_yaw { get; set; }
        public double base_yaw_to_head { get; set; }
        public double base_yaw_to_hand_right_base { get; set; }
        public double hand_right_base_to_hand_right_x { get; set; }
        public double hand_right_x_to_hand_right_y { get; set; }
        public double hand_right_y_to_hand_right_z { get; set; }
        public double hand_right_z_to_hand_right_yaw { get; set; }
        public double hand_right_yaw_to_hand_right_pitch { get; set; }
        public double hand_right_pitch_to_hand_right_roll { get; set; }
        public double base_yaw_to_hand_left_base { get; set; }
        public double hand_left_base_to_hand_left_x { get; set; }
        public double hand_left_x_to_hand_left_y { get; set; }
        public double hand_left_y_to_hand_left_z { get; set; }
        public double hand_left_z_to_hand_left_yaw { get; set; }
        public double hand_left_yaw_to_hand_left_pitch { get; set; }
        public double hand_left_pitch_to_hand_left_roll { get; set; }
    }

    public class JointPositions
    {
        public double world_to_base_x { get; set; }
        public double base_x_to_base_y { get; set; }
        public double base_y_to_base_yaw { get; set; }
        public double base_yaw_to_head { get; set; }
        public double base_yaw_to_hand_right_base { get; set; }
        public double hand_right_base_to_hand_right_x { get; set; }
        public double hand_right_x_to_hand_right_y { get; set; }
        public double hand_right_y_to_hand_right_z { get; set; }
        public double hand_right_z_to_hand_right_yaw { get; set; }
        public double hand_right_yaw_to_hand_right_pitch { get; set; }
        public double hand_right_pitch_to_hand_right_roll { get; set; }
        public double base_yaw_to_hand_left_base { get; set; }
        public double hand_left_base_to_hand_left_x { get; set; }
        public double hand_left_x_to_hand_left_y { get; set; }
        public double hand_left_y_to_hand_left_z { get; set; }
        public double hand_left_z_to_hand_left_yaw { get; set; }
        public double hand_left_yaw_to_hand_left_pitch { get; set; }
        public double hand_left_pitch_to_hand_left_roll { get; set; }
    }

    /// <summary>
    /// Uses the same joint names, but each value is a list of doubles whose length the type does
    /// not fix.
    /// </summary>
    public class JointReactionForces
    {
        public List<double> world_to_base_x { get; set; }
        public List<double> base_x_to_base_y { get; set; }
        public List<double> base_y_to_base_yaw { get; set; }
        public List<double> base_yaw_to_head { get; set; }
        public List<double> base_yaw_to_hand_right_base { get; set; }
        public List<double> hand_right_base_to_hand_right_x { get; set; }
        public List<double> hand_right_x_to_hand_right_y { get; set; }
        public List<double> hand_right_y_to_hand_right_z { get; set; }
        public List<double> hand_right_z_to_hand_right_yaw { get; set; }
        public List<double> hand_right_yaw_to_hand_right_pitch { get; set; }
        public List<double> hand_right_pitch_to_hand_right_roll { get; set; }
        public List<double> base_yaw_to_hand_left_base { get; set; }
        public List<double> hand_left_base_to_hand_left_x { get; set; }
        public List<double> hand_left_x_to_hand_left_y { get; set; }
        public List<double> hand_left_y_to_hand_left_z { get; set; }
        public List<double> hand_left_z_to_hand_left_yaw { get; set; }
        public List<double> hand_left_yaw_to_hand_left_pitch { get; set; }
        public List<double> hand_left_pitch_to_hand_left_roll { get; set; }
    }

    public class JointVelocities
    {
        public double world_to_base_x { get; set; }
        public double base_x_to_base_y { get; set; }
        public double base_y_to_base_yaw { get; set; }
        public double base_yaw_to_head { get; set; }
        public double base_yaw_to_hand_right_base { get; set; }
        public double hand_right_base_to_hand_right_x { get; set; }
        public double hand_right_x_to_hand_right_y { get; set; }
        public double hand_right_y_to_hand_right_z { get; set; }
        public double hand_right_z_to_hand_right_yaw { get; set; }
        public double hand_right_yaw_to_hand_right_pitch { get; set; }
        public double hand_right_pitch_to_hand_right_roll { get; set; }
        public double base_yaw_to_hand_left_base { get; set; }
        public double hand_left_base_to_hand_left_x { get; set; }
        public double hand_left_x_to_hand_left_y { get; set; }
        public double hand_left_y_to_hand_left_z { get; set; }
        public double hand_left_z_to_hand_left_yaw { get; set; }
        public double hand_left_yaw_to_hand_left_pitch { get; set; }
        public double hand_left_pitch_to_hand_left_roll { get; set; }
    }

    /// <summary>
    /// Holds target lists per effector and parked position and orientation per hand. mobileBaseLink
    /// and method are plain strings and endEffectors is a list of names. BaseLink and
    /// AccelerationLimitSquared are keyed by link, while EfLink and EfBaseLink are keyed by
    /// effector.
    /// </summary>
    public class KinematicControl
    {
        public Target target { get; set; }
        public ParkedPosition parkedPosition { get; set; }
        public string mobileBaseLink { get; set; }
        public BaseLink baseLink { get; set; }
        public AccelerationLimitSquared accelerationLimitSquared { get; set; }
        public string method { get; set; }
        public List<string> endEffectors { get; set; }
        public ParkedOrientation parkedOrientation { get; set; }
        public EfLink efLink { get; set; }
        public EfBaseLink efBaseLink { get; set; }
        public AvailableDoFs availableDoFs { get; set; }
    }

    /// <summary>
    /// One list of doubles per roll link; element count and order are not fixed by the type.
    /// </summary>
    public class Limits
    {
        public List<double> hand_left_roll { get; set; }
        public List<double> hand_right_roll { get; set; }
    }

    public class Link2EF
    {
        public string hand_left_roll { get; set; }
        public string hand_right_roll { get; set; }
    }

    /// <summary>
    /// Its only member begins with an underscore, so that spelling is the key a name-based mapping
    /// has to match.
    /// </summary>
    public class Mass
    {
        public PreviousNonzeroMass _previousNonzeroMass { get; set; }
    }

    /// <summary>
    /// Keyed by the child link of each joint: world_to_base_x gives base_x, base_yaw_to_head gives
    /// head, and hand_left_pitch_to_hand_left_roll gives hand_left_roll. Its 18 entries therefore
    /// line up one to one with the joint tables, as do those of PreviousNonzeroMass.
    /// </summary>
    public class MaxForce
    {
        public double base_x { get; set; }
        public double base_y { get; set; }
        public double base_yaw { get; set; }
        public double head { get; set; }
        public double hand_right_base { get; set; }
        public double hand_right_x { get; set; }
        public double hand_right_y { get; set; }
        public double hand_right_z { get; set; }
        public double hand_right_yaw { get; set; }
        public double hand_right_pitch { get; set; }
        public double hand_right_roll { get; set; }
        public double hand_left_base { get; set; }
        public double hand_left_x { get; set; }
        public double hand_left_y { get; set; }
        public double hand_left_z { get; set; }
        public double hand_left_yaw { get; set; }
        public double hand_left_pitch { get; set; }
        public double hand_left_roll { get; set; }
    }

    public class Mode
    {
        public Grasping4 grasping { get; set; }
        public Base @base { get; set; }
        public HandRight hand_right { get; set; }
        public HandLeft hand_left { get; set; }
        public ShapingIngredients2 shapingIngredients { get; set; }
        public ShapingOutcome2 shapingOutcome { get; set; }
    }

    /// <summary>
    /// endEffectors lists names, and limits gives a number list for each roll link.
    /// </summary>
    public class MotionPlanning
    {
        public List<string> endEffectors { get; set; }
        public Limits limits { get; set; }
    }

    /// <summary>
    /// Integer lists per hand, unlike the doubles in ParkedPosition, so a fractional orientation
    /// value does not fit this type.
    /// </summary>
    public class ParkedOrientation
    {
        public List<int> hand_left { get; set; }
        public List<int> hand_right { get; set; }
    }

    public class ParkedPosition
    {
        public List<double> hand_left { get; set; }
        public List<double> hand_right { get; set; }
    }

    public class PreviousNonzeroMass
    {
        public double base_x { get; set; }
        public double base_y { get; set; }
        public double base_yaw { get; set; }
        public double head { get; set; }
        public double hand_right_base { get; set; }
        public double hand_right_x { get; set; }
        public double hand_right_y { get; set; }
        public double hand_right_z { get; set; }
        public double hand_right_yaw { get; set; }
        public double hand_right_pitch { get; set; }
        public double hand_right_roll { get; set; }
        public double hand_left_base { get; set; }
        public double hand_left_x { get; set; }
        public double hand_left_y { get; set; }
        public double hand_left_z { get; set; }
        public double hand_left_yaw { get; set; }
        public double hand_left_pitch { get; set; }
        public double hand_left_roll { get; set; }
    }

    /// <summary>
    /// Used as both fn.processGardening and customStateVariables.processGardening; it pairs an
    /// empty Garden with an Actuator.
    /// </summary>
    public class ProcessGardening
    {
        public Garden garden { get; set; }
        public Actuator actuator { get; set; }
    }

    /// <summary>
    /// Same per-hand double shape as GraspingActivationRadius, but a separate type used only by
    /// Shaping.
    /// </summary>
    public class Radius
    {
        public double hand_left { get; set; }
        public double hand_right { get; set; }
    }

    public class Shaping
    {
        public List<string> actuators { get; set; }
        public Radius radius { get; set; }
    }

    /// <summary>
    /// The list-per-hand variants are used by VariablePath; ShapingIngredients2 and ShapingOutcome2
    /// below are the single-string variants used by Mode.
    /// </summary>
    public class ShapingIngredients
    {
        public List<string> hand_left { get; set; }
        public List<string> hand_right { get; set; }
    }

    public class ShapingOutcome
    {
        public List<string> hand_left { get; set; }
        public List<string> hand_right { get; set; }
    }

    public class ShapingIngredients2
    {
        public string hand_left { get; set; }
        public string hand_right { get; set; }
    }

    public class ShapingOutcome2
    {
        public string hand_left { get; set; }
        public string hand_right { get; set; }
    }

    /// <summary>
    /// Each effector maps to a list of number lists; neither the number of inner lists nor the
    /// length of each is fixed here, so a reader has to check both.
    /// </summary>
    public class Target
    {
        public List<List<double>> @base { get; set; }
        public List<List<double>> hand_right { get; set; }
        public List<List<double>> hand_left { get; set; }
    }

    public class Timing
    {
        public double timer { get; set; }
    }

    public class VariablePath
    {
        public ShapingIngredients shapingIngredients { get; set; }
        public ShapingOutcome shapingOutcome { get; set; }
        public Grasping2 grasping { get; set; }
        public Base @base { get; set; }
        public HandRight hand_right { get; set; }
        public HandLeft hand_left { get; set; }
    }
}
