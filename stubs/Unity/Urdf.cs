// Stand-in of Unity's URDF importer (Unity.Robotics.UrdfImporter): reads the URDF file for real and builds the link
// tree the kitchen loaders walk. Not the real importer: no mesh is loaded (each part is a blank placeholder) and
// joints are not simulated.
//
// CreateRuntime(path) builds:  <robot name> (UrdfRobot)
//                                └ <root link>                       the link that is no joint's child
//                                   ├ Visuals/<visual>/<mesh>/<model>/<part>   the part holds a MeshRenderer
//                                   ├ Collisions/<collision>/<part>            the part holds a MeshCollider
//                                   └ <child link> ...               through its joint, at the joint's origin
// A link without visual (or collision) gets one chain named "empty" holding no renderer (or collider).
// URDF is z-up: a position (x, y, z) becomes Unity's (-y, z, x), a rotation rpy becomes Euler(p, -y, -r) in degrees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Unity.Robotics.UrdfImporter
{
    public class ImportSettings
    {
        public enum axisType { yAxis }
        public enum convexDecomposer { unity }

        public axisType chosenAxis = axisType.yAxis;
        public convexDecomposer convexMethod = convexDecomposer.unity;
    }

    public class UrdfRobot : MonoBehaviour { }

    public static class UrdfRobotExtensions
    {
        /// <summary>The robot of the URDF file at filename as a new scene object, or null (logged) when the file cannot be read.</summary>
        public static GameObject CreateRuntime(string filename, ImportSettings settings)
        {
            XElement robot;
            try
            {
                robot = XDocument.Load(filename).Root;
            }
            catch (Exception e)
            {
                Debug.LogError("URDF importer: cannot read '" + filename + "': " + e.Message);
                return null;
            }
            if (robot == null || robot.Name.LocalName != "robot")
            {
                Debug.LogError("URDF importer: '" + filename + "' has no <robot> element");
                return null;
            }

            List<XElement> joints = robot.Elements("joint").ToList();
            var childLinks = new HashSet<string>(joints.Select(j => Attr(j.Element("child"), "link")));
            XElement rootLink = robot.Elements("link").FirstOrDefault(l => !childLinks.Contains(Attr(l, "name")));
            if (rootLink == null)
            {
                Debug.LogError("URDF importer: '" + filename + "' has no root link");
                return null;
            }

            var root = new GameObject(Attr(robot, "name") ?? Path.GetFileNameWithoutExtension(filename));
            root.AddComponent<UrdfRobot>();
            var links = new Dictionary<string, XElement>();
            foreach (XElement link in robot.Elements("link")) links[Attr(link, "name") ?? ""] = link;
            BuildLink(rootLink, null, root.transform, links, joints, new HashSet<string>());
            return root;
        }

        static void BuildLink(XElement link, XElement joint, Transform parent, Dictionary<string, XElement> links, List<XElement> joints, HashSet<string> built)
        {
            string name = Attr(link, "name") ?? "";
            if (!built.Add(name)) return;
            Transform t = Child(parent, name);
            if (joint != null) Place(t, joint.Element("origin"));

            Transform visuals = Child(t, "Visuals");
            foreach (XElement visual in OneAtLeast(link.Elements("visual")))
            {
                Transform v = Child(visuals, Attr(visual, "name") ?? (visual == null ? "empty" : "unnamed"));
                Place(v, visual?.Element("origin"));
                string geometry = Geometry(visual);
                Transform part = Child(Child(Child(v, geometry), geometry), geometry);
                if (visual != null) part.gameObject.AddComponent<MeshRenderer>();
            }

            Transform collisions = Child(t, "Collisions");
            foreach (XElement collision in OneAtLeast(link.Elements("collision")))
            {
                Transform c = Child(collisions, Attr(collision, "name") ?? (collision == null ? "empty" : "unnamed"));
                Place(c, collision?.Element("origin"));
                Transform part = Child(c, Geometry(collision));
                if (collision != null) part.gameObject.AddComponent<MeshCollider>();
            }

            foreach (XElement j in joints.Where(j => Attr(j.Element("parent"), "link") == name))
            {
                if (links.TryGetValue(Attr(j.Element("child"), "link") ?? "", out XElement child)) BuildLink(child, j, t, links, joints, built);
            }
        }

        // A link's visuals (or collisions); a single null, standing for an empty one, when it has none.
        static IEnumerable<XElement> OneAtLeast(IEnumerable<XElement> elements)
        {
            List<XElement> list = elements.ToList();
            return list.Count > 0 ? list : new List<XElement> { null };
        }

        // The name of a visual's or collision's geometry: the mesh file's name, or the primitive's kind.
        static string Geometry(XElement element)
        {
            XElement shape = element?.Element("geometry")?.Elements().FirstOrDefault();
            if (shape == null) return "empty";
            string file = Attr(shape, "filename");
            return string.IsNullOrEmpty(file) ? shape.Name.LocalName : Path.GetFileNameWithoutExtension(file);
        }

        static Transform Child(Transform parent, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(parent, false);
            return g.transform;
        }

        static void Place(Transform t, XElement origin)
        {
            float[] xyz = Numbers(Attr(origin, "xyz"));
            float[] rpy = Numbers(Attr(origin, "rpy"));
            t.localPosition = new Vector3(-xyz[1], xyz[2], xyz[0]);
            t.localRotation = Quaternion.Euler(rpy[1] * Mathf.Rad2Deg, -rpy[2] * Mathf.Rad2Deg, -rpy[0] * Mathf.Rad2Deg);
        }

        static float[] Numbers(string text)
        {
            var result = new float[3];
            string[] parts = (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < 3 && i < parts.Length; i++)
            {
                float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]);
            }
            return result;
        }

        static string Attr(XElement element, string name) { return (string)element?.Attribute(name); }
    }
}
