// Stand-in for the game engine (UnityEngine): time, touch input, screen, saved preferences, the log,
// gizmos, editor attributes, coroutine waits and the Android bridge (which only writes its calls to
// the log, since there is no Android activity here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The device's touches, set by the host.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 here, while Unity reports the real width of the screen or window.
        /// </summary>
        public static int width = 1080;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    /// <summary>The folder for saved data: GAME_DATA_PATH when set, else a folder in the user's data.</summary>
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "openworld-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath, written at every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        public static void LogException(Exception exception)
        {
            // Only the exception's type name and message are written here, while Unity's
            // LogException also logs the stack trace.
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    /// <summary>There is no editor view: what would be drawn is written to the log.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Debug.Log("Gizmos: wire sphere at " + center + " radius " + radius.ToString(CultureInfo.InvariantCulture) + " " + color);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Debug.Log("Gizmos: line " + from + " to " + to + " " + color);
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order)
        {
        }
    }

    public class DisallowMultipleComponent : Attribute
    {
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string path;

        public AndroidJavaObject(string className)
        {
            path = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            // No Java field is read here: the result is a new object named by the joined path,
            // where Unity reads the static field through JNI.
            return (T)(object)new AndroidJavaObject(path + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            // The arguments are ignored here and only the joined path and method name are logged,
            // while Unity invokes the Java method with them.
            Debug.Log("Android: " + path + "." + methodName + "()");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>There is one scene: a load is written to the log and is done at once.</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Debug.Log("Loading scene " + sceneBuildIndex);
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Keeps its destination, speed and stop flag; it does not walk by itself.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public int areaMask = -1;
        public Vector3 destination;
        private bool hasPath;

        /// <summary>
        /// True whenever the component is active and enabled, while Unity checks that the agent is
        /// placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        /// <summary>
        /// A straight-line distance to the destination here, where Unity measures what is left
        /// along the computed path.
        /// </summary>
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            destination = target;
            hasPath = true;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
