// Stand-in of the Unity engine's services (Debug, Time, Input, Physics, colliders, Rigidbody, renderers, materials,
// Animator, audio, JsonUtility): plain replacements that keep what is set on them. Not the real engine.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message ?? "Null"));
            Console.Out.Flush();
        }
    }

    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        /// <summary>
        /// deltaTime stays at one sixtieth of a second here, whatever a frame really takes; Unity
        /// measures each frame.
        /// </summary>
        public static float deltaTime { get; private set; } = FrameSeconds;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += FrameSeconds; }
        internal static void Reset() { frameCount = 0; time = 0f; }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Space, Return, Escape }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();

        /// <summary>Host: the key is pressed in the next frame.</summary>
        public static void Press(string key) { down.Add(key.ToLowerInvariant()); }
        /// <summary>
        /// An unknown key name gives false here; Unity throws an ArgumentException for it.
        /// </summary>
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
        static string Name(KeyCode key)
        {
            string n = key.ToString().ToLowerInvariant();
            return n.StartsWith("alpha") ? n.Substring(5) : n;
        }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { down.Clear(); }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (a == null || b == null) throw new ArgumentNullException(a == null ? "collider1" : "collider2");
            if (ignore) { ignoredPairs.Add((a, b)); ignoredPairs.Add((b, a)); }
            else { ignoredPairs.Remove((a, b)); ignoredPairs.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) { return ignoredPairs.Contains((a, b)); }
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider { public Vector3 size = Vector3.one; public Vector3 center; }
    public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
    public class CapsuleCollider : Collider { public float radius = 0.5f; public float height = 2f; public Vector3 center; }
    public class MeshCollider : Collider { public bool convex; public Mesh sharedMesh; }

    public class Mesh : Object { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            keywords = new HashSet<string>(source.keywords);
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float f) ? f : 0f; }
    }

    public class Renderer : Component
    {
        Material[] materialsValue = { new Material { name = "Default-Material" } };
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        /// <summary>
        /// Reading material returns the shared material itself here; Unity gives the renderer its
        /// own copy on first read.
        /// </summary>
        public Material material { get { return materialsValue[0]; } set { materialsValue[0] = value; } }
        public Material sharedMaterial { get { return materialsValue[0]; } set { materialsValue[0] = value; } }
        public Material[] materials { get { return materialsValue; } set { materialsValue = value; } }
        public Material[] sharedMaterials { get { return materialsValue; } set { materialsValue = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public bool IsName(string name) { return stateName == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<AvatarIKGoal, (Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight)> goals = new Dictionary<AvatarIKGoal, (Vector3, Quaternion, float, float)>();
        public string currentState = "";
        public float normalizedTime;
        public Vector3 lookAtPosition;
        public float lookAtWeight;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        /// <summary>
        /// Play switches state at once and normalizedTime then stays at zero, as nothing here
        /// advances it; Unity plays the state on over later frames.
        /// </summary>
        public void Play(string stateName) { currentState = stateName; normalizedTime = 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = currentState, normalizedTime = normalizedTime }; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { var g = Goal(goal); g.position = position; goals[goal] = g; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { var g = Goal(goal); g.rotation = rotation; goals[goal] = g; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { var g = Goal(goal); g.positionWeight = weight; goals[goal] = g; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float weight) { var g = Goal(goal); g.rotationWeight = weight; goals[goal] = g; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return Goal(goal).position; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return Goal(goal).positionWeight; }
        (Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight) Goal(AvatarIKGoal goal)
        {
            return goals.TryGetValue(goal, out var g) ? g : (Vector3.zero, Quaternion.identity, 0f, 0f);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;
        public AudioClip lastPlayed;
        /// <summary>
        /// isPlaying stays true until Stop here; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
        /// <summary>
        /// volumeScale is ignored here, unlike Unity, which scales the sound by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; }
        public void Stop() { isPlaying = false; }
    }

    // Hands on to Newtonsoft.Json, with Unity's rule: the serialized fields only, no properties.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        class FieldsOnly : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<System.Reflection.MemberInfo>(Serialization.Fields(objectType));
            }

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
