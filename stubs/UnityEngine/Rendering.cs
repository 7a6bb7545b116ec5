// Stand-in for Unity's rendering, animation and camera components (Animator, Renderer, SpriteRenderer, Sprite,
// LineRenderer, ParticleSystem, Camera, CanvasGroup, AudioListener). Not Unity's code: plain state holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    // No controller or clips: records the states played and the parameters set (GetBool/GetFloat read them back;
    // a trigger reads back as a true bool).
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        /// <summary>Stand-in only: the state last given to Play (null before any).</summary>
        public string currentState { get; private set; }
        /// <summary>Stand-in only: every state given to Play, in order.</summary>
        public List<string> played = new List<string>();
        List<string> keys = new List<string>();
        List<object> vals = new List<object>();

        public void Play(string stateName) { currentState = stateName; played.Add(stateName); }
        void Set(string n, object v) { int i = keys.IndexOf(n); if (i < 0) { keys.Add(n); vals.Add(v); } else vals[i] = v; }
        T Get<T>(string n) { int i = keys.IndexOf(n); return i >= 0 && vals[i] is T v ? v : default; }
        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);
        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class Sprite : Object
    {
        /// <summary>Stand-in only (Unity makes sprites from textures): a sprite of the given size in world units.</summary>
        public Sprite(float width = 1, float height = 1) { bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)); }
        public Bounds bounds { get; }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3>();
        public void SetPosition(int index, Vector3 position) { while (points.Count <= index) points.Add(Vector3.zero); points[index] = position; }
        public Vector3 GetPosition(int index) => points[index];
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { foreach (var c in FindObjectsOfType<Camera>()) if (c.en && c.tag == "MainCamera") return c; return null; }
        }
        public float fieldOfView { get; set; } = 60;
        public float orthographicSize { get; set; } = 5;
        public int cullingMask { get; set; } = -1;
    }

    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; }
    public class AnimationCurve { }
    public class AudioListener : Behaviour { }
}
