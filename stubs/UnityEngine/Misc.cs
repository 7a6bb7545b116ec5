// Stand-in for Unity's Application, Screen, Resolution, Debug, Gizmos, SceneManagement and inspector attributes.
// Own plain code written from the callers in src/; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Application, Screen and Debug keep their values in memory and write to the console instead
    /// of driving a real player, and the Gizmos calls and inspector attributes do nothing.
    /// </summary>
    public static class Application
    {
        static string pd = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"), dp = Path.Combine(Directory.GetCurrentDirectory(), "Data"), sp;
        public static string persistentDataPath => pd;
        public static string dataPath => dp;
        public static string streamingAssetsPath => sp ?? Path.Combine(dp, "StreamingAssets");
        public static void SetPersistentDataPath(string path) => pd = path;
        public static void SetDataPath(string path) => dp = path;
        public static void SetStreamingAssetsPath(string path) => sp = path;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Host.QuitRequested = true;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };
        /// <summary>
        /// A fixed list of four 60 Hz modes, where Unity reports the display's own modes.
        /// </summary>
        public static Resolution[] resolutions => new[] { R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => R(width, height);
        /// <summary>
        /// Width and height change at once here, while Unity applies a new resolution only after
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { internal Type type; public RequireComponent(Type type) { this.type = type; } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex { get; internal set; } }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: every object is destroyed, then Host.SceneLoader(i) runs.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.load = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
    }
}
