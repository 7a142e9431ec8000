/*
 * Holds one update for a robot: file and mesh strings, an at string, per-link position and
 * orientation lists, a value for each of the 18 joints, and a reduced set of custom state
 * variables. The top-level members are public fields, while every nested member is an
 * auto-property. The nested classes share names with those inside Robot but are distinct types, so
 * moving data between the two needs a member-by-member copy rather than an assignment.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotUpdates
{
    public string filename;
    public Position position;
    public Orientation orientation;
    public string at;
    public string mesh;
    public Joints joints;
    public CustomStateVariables customStateVariables;

    /// <summary>
    /// Position and Orientation are keyed by the link names hand_left_roll, hand_right_roll and
    /// base; the type fixes no list length, so a reader has to check how many numbers are present.
    /// </summary>
    public class Position
    {
        public List<double> hand_left_roll { get; set; }
        public List<double> hand_right_roll { get; set; }
        public List<double> @base { get; set; }
    }

    public class Orientation
    {
        public List<double> hand_left_roll { get; set; }
        public List<double> hand_right_roll { get; set; }
        public List<double> @base { get; set; }
    }

    /// <summary>
    /// Uses the same 18 joint names as Robot.JointPositions, so values can be copied name for name.
    /// </summary>
    public class Joints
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
    /// Narrower than Robot.CustomStateVariables: Clopening here carries only action,
    /// ProcessGardening only garden, and Grasping only the two grasp lists.
    /// </summary>
    public class CustomStateVariables
    {
        public Timing timing { get; set; }
        public Clopening clopening { get; set; }
        public Grasping grasping { get; set; }
        public ProcessGardening processGardening { get; set; }
        public KinematicControl kinematicControl { get; set; }
    }
    public class Timing
    {
        public double timer { get; set; }
    }

    public class Clopening
    {
        public Action action { get; set; }
    }

    public class Grasping
    {
        public IntendToGrasp intendToGrasp { get; set; }
        public ActuallyGrasping actuallyGrasping { get; set; }
    }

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

    public class ProcessGardening
    {
        public Garden garden { get; set; }
    }

    public class Garden
    {
    }

    /// <summary>
    /// Adds per-link position and orientation offsets beside target, in place of the configuration
    /// members of Robot.KinematicControl.
    /// </summary>
    public class KinematicControl
    {
        public Target target { get; set; }
        public OrientationInLink orientationInLink { get; set; }
        public PositionInLink positionInLink { get; set; }
    }

    public class OrientationInLink
    {
        public object @base { get; set; }
        public object hand_right { get; set; }
    }

    /// <summary>
    /// base is a typed list of doubles, while hand_right and hand_left are object, so hand values
    /// are untyped and must be type-checked before use.
    /// </summary>
    public class PositionInLink
    {
        public List<double> @base { get; set; }
        public object hand_right { get; set; }
        public object hand_left { get; set; }
    }

    public class Target
    {
        public List<List<double>> @base { get; set; }
        public List<List<double>> hand_right { get; set; }
        public List<List<double>> hand_left { get; set; }
    }

    public class Action
    {
        public object hand_left { get; set; }
        public object hand_right { get; set; }
    }
}
