// Stand-in for Unity's rendering, animation and camera components (Animator, Renderer, SpriteRenderer, Sprite,
// LineRenderer, ParticleSystem, Camera, CanvasGroup, AudioListener). Not Unity's code: plain state holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    // No controller: records the states played and the parameters set (GetBool/GetFloat read them back;
    // a trigger reads back as a true bool). A state with a placeholder clip (host control, scene data) also
    // plays it, as Unity plays the state's clip; a state with no clip is only recorded.
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        /// <summary>Stand-in only: the state last given to Play (null before any).</summary>
        public string currentState { get; private set; }
        /// <summary>Stand-in only: every state given to Play, in order.</summary>
        public List<string> played = new List<string>();
        /// <summary>Host control: the placeholder clips of the states, and the state the controller enters first.</summary>
        internal List<Clip> clips = new List<Clip>();
        public string defaultState { get; set; }
        Clip clip;
        float time;
        List<string> keys = new List<string>();
        List<object> vals = new List<object>();

        // Play of the state already playing goes on from where it is; any other starts its clip from 0.
        public void Play(string stateName)
        {
            bool same = clip != null && stateName == currentState;
            currentState = stateName; played.Add(stateName);
            if (same) return;
            Leave();
            clip = clips.Find(c => c.state == stateName); time = 0;
        }
        // Leaving a clip puts the objects it switches as its end leaves them (Unity's write defaults).
        void Leave()
        {
            var c = clip; clip = null;
            if (c != null) foreach (var k in c.keys) if (k.obj != null) k.obj.SetActive(k.on);
        }
        // Called by the frame loop after Update: runs the clip for dt scaled by speed and fires the keys it passes;
        // once its length has passed the clip is over, as the controller's exit transition would end it.
        internal void Advance(float dt)
        {
            if (currentState == null && defaultState != null) Play(defaultState);
            var c = clip;
            if (c == null) return;
            float a = time, b = time += dt * speed;
            foreach (var k in c.keys)
            {
                if (clip != c) return;
                if (k.t < a || k.t >= b && (b < c.length || k.t > c.length)) continue;
                if (k.obj != null) k.obj.SetActive(k.on);
                else Host.SendMessage(gameObject, k.method, k.arg);
            }
            if (clip == c && b >= c.length) clip = null;
        }
        /// <summary>Host control: gives the state a placeholder clip of that length; add its keys, in time order, to what it returns.</summary>
        public Clip AddClip(string state, float length) { var c = new Clip { state = state, length = length }; clips.Add(c); return c; }

        // Serializable, so that a clone's clips switch the clone's own objects.
        [Serializable]
        public class Clip
        {
            internal string state;
            internal float length;
            internal List<Key> keys = new List<Key>();
            /// <summary>An animation event: calls the method by name, with its one argument, on the animator's object.</summary>
            public Clip Event(float time, string method, object arg = null) { keys.Add(new Key { t = time, method = method, arg = arg }); return this; }
            /// <summary>An active curve's key: switches the object on or off.</summary>
            public Clip Active(float time, GameObject obj, bool on) { keys.Add(new Key { t = time, obj = obj, on = on }); return this; }
        }
        [Serializable]
        internal class Key { public float t; public string method; public object arg; public GameObject obj; public bool on; }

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
