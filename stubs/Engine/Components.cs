// Stand-in for the Unity engine: renderers, animators, colliders and texts hold their values and
// draw nothing; a sound played prints a line; the device (media volume, on-screen keyboard), the
// social platform and web requests are plain stand-ins that touch no device and no network.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        MaterialPropertyBlock block;

        public Material sharedMaterial { get => material; set => material = value; }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MaterialPropertyBlock
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector4)v : new Vector4();
    }

    /// <summary>
    /// Keeps its parameters; a trigger stays set.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Nothing is played: one line names the clip and the volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) =>
            Debug.Log("Sound played: " + clip?.name + " " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 worldSize => Vector2.zero;

        /// <summary>
        /// Whether the world point is inside the collider's box (scaled with its object).
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector2 c = transform.position;
            Vector2 half = worldSize / 2;
            return Mathf.Abs(point.x - c.x) <= half.x && Mathf.Abs(point.y - c.y) <= half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 worldSize => new Vector2(size.x * Mathf.Abs(transform.lossyScale.x), size.y * Mathf.Abs(transform.lossyScale.y));
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    /// <summary>
    /// The device behind the Java calls: VolumeManager's media volume of 0..15, held here.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// The device's media volume, 0..15; a host command or a test changes it as the device's keys would.
        /// </summary>
        public static int mediaVolume = 15;

        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public T CallStatic<T>(string method, params object[] args)
        {
            if (method == "getAndroidVolume") return (T)(object)mediaVolume;
            return default(T);
        }

        public void CallStatic(string method, params object[] args)
        {
            if (method == "setAndroidVolume") mediaVolume = Mathf.Clamp((int)args[1], 0, 15);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public enum TouchScreenKeyboardType { Default }

    /// <summary>
    /// The on-screen keyboard: the host's `type` fills the open one's text and closes it.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard current { get; private set; }

        public string text;
        public bool active;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
        {
            current = new TouchScreenKeyboard { text = text, active = true };
            return current;
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>
    /// Completes on the next frame without touching the network, with no error.
    /// </summary>
    public class UnityWebRequest
    {
        public string error { get; private set; }

        public UnityWebRequest(string url) { }

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation();
    }
}
