// Stand-in for the Unity components that the game reads and writes: Animator, Camera, colliders
// and raycasts, AudioSource, Renderer and Material, CanvasGroup, TextAsset, and UnityEngine.UI's
// Text and Image. There is no screen: a Text prints its new text on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Every state lasts one second; this goes on past 1.</summary>
        public float normalizedTime { get; }

        public bool IsName(string name) { return name == state; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        string state = "";
        float time;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void Play(string stateName)
        {
            if (stateName == state) return;
            state = stateName;
            time = 0;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) time = normalizedTime;
        }

        public void Update(float deltaTime) { time += deltaTime * speed; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, time); }

        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// A parameter that was never set reads as false with no message, unlike Unity, which logs
        /// a warning that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true from the first Play on, because nothing here ends playback. In
        /// Unity it turns false once the clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Color color = Color.white;
        Material own;

        /// <summary>Each renderer has a material of its own, starting in the renderer's colour.</summary>
        public Material material
        {
            get { return own ?? (own = new Material { color = color }); }
            set { own = value; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float alphaValue = 1;

        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider the ray passes through, each a sphere at its transform.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is SphereCollider sphere) || !sphere.enabled || sphere.destroyed) continue;
                    Vector3 toCenter = go.transform.position - ray.origin;
                    float along = Vector3.Dot(toCenter, ray.direction);
                    float d2 = toCenter.sqrMagnitude - along * along;
                    float r2 = sphere.radius * sphere.radius;
                    if (d2 > r2) continue;
                    float half = Mathf.Sqrt(r2 - d2);
                    // When the ray starts inside a sphere, this picks the far side's exit point,
                    // so the hit still counts. Unity's Raycast does not detect a collider that
                    // contains the ray's origin.
                    float t = along - half >= 0 ? along - half : along + half;
                    if (t < 0 || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = sphere, point = ray.origin + ray.direction * t, distance = t };
                }
            }
            return best < float.MaxValue;
        }
    }

    /// <summary>An orthographic camera looking along its forward; orthographicSize is half the screen's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sceneObjects)
                {
                    if (go.destroyed || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
                }
                return null;
            }
        }

        float UnitsToPixels { get { return Screen.height / 2f / orthographicSize; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 rel = position - transform.position;
            return new Vector3(Screen.width / 2f + Vector3.Dot(rel, transform.right) * UnitsToPixels,
                Screen.height / 2f + Vector3.Dot(rel, transform.up) * UnitsToPixels,
                Vector3.Dot(rel, transform.forward));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position
                + transform.right * ((position.x - Screen.width / 2f) / UnitsToPixels)
                + transform.up * ((position.y - Screen.height / 2f) / UnitsToPixels);
            return new Ray(origin, transform.forward);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [SerializeField] string textValue = "";
        public Color color = Color.black;
        public int fontSize = 14;
        public float pixelsPerUnit = 1;

        /// <summary>A Text in the scene prints its new text when it changes.</summary>
        public string text
        {
            get { return textValue; }
            set
            {
                if (value == textValue) return;
                textValue = value;
                if (gameObject != null && !gameObject.isAsset) Console.WriteLine(value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
