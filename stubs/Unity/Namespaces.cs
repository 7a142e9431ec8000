// Stand-in declarations of namespaces that the scripts name only in `using` lines (ROS messages, XR Core Utils,
// Visual Scripting, Whisper, Interaction SDK effects, Unity), and of UnityEngine.Rendering.DebugUI.Table, named by a
// `using static`. Empty: nothing in them is used. Not the real packages.
namespace RosMessageTypes.BufferserverOp
{
    internal static class NamespaceMarker { }
}

namespace Unity.XR.CoreUtils
{
    internal static class NamespaceMarker { }
}

namespace Unity.VisualScripting
{
    internal static class NamespaceMarker { }
}

namespace Whisper.Utils
{
    internal static class NamespaceMarker { }
}

namespace Oculus.Interaction.Effects
{
    internal static class NamespaceMarker { }
}

namespace Unity
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Rendering
{
    public class DebugUI
    {
        public class Table { }
    }
}
