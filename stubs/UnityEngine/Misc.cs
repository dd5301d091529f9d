// Engine stand-in (Unity 4.x): attributes, enums, Camera, colliders, renderers and the Android bridge (plain, nothing is drawn).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }
    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public class Camera : Behaviour
    {
        // Nothing is projected: a screen point maps to the camera plane one to one.
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.TransformPoint(new Vector3(position.x, position.y, 0f)), transform.forward); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    // Nothing is drawn: colors and widths are not kept.
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    // No Java here: calls do nothing and answer the default.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        // No other app is installed: a launch intent is null.
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return methodName == "getLaunchIntentForPackage" ? default(ReturnType) : Plain<ReturnType>(); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Plain<ReturnType>(); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Plain<FieldType>(); }
        // A Java object answer is a plain object (whose calls do nothing), any other answer its default.
        static T Plain<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Namespaces that the scripts import without using a type from them.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Events { internal static class NamespaceMarker { } }
