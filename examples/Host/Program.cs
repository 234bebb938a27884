using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: registers the scenes, starts at the splash screen and then runs the
    /// commands read from standard input, one a line, until quit, the end of input or
    /// Application.Quit. Settings: GAME_DATA_PATH (saved data), DEBUG_BUILD=1 (a debug build's
    /// logging and keys) and GAME_PLATFORM (a RuntimePlatform name); PROMOTION_FEED_URL is read by
    /// the game.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            Application.persistentDataPath = string.IsNullOrEmpty(data) ? Path.Combine(Path.GetTempPath(), "choppa-rescue") : data;
            Debug.isDebugBuild = Environment.GetEnvironmentVariable("DEBUG_BUILD") == "1";
            string platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
            if (!string.IsNullOrEmpty(platform))
                Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);

            Scenes.RegisterAll();
            EngineHost.LoadScene(Scenes.Splash);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                Console.WriteLine("> " + string.Join(" ", words));
                if (words[0] == "quit")
                    break;
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("host: " + (e.InnerException ?? e).Message);
                }
            }
        }

        private static void Run(string[] w)
        {
            switch (w[0])
            {
                case "frames": Contacts.Frames(int.Parse(w[1])); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "mouse": Input.SetMouse(new Vector3(Number(w[1]), Number(w[2])), w.Length < 4 || w[3] == "on"); break;
                case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "pointer": Pointer(Find(w[1]), w[2], new Vector2(Number(w[3]), Number(w[4]))); break;
                case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; break;
                case "scene": EngineHost.LoadScene(w[1]); break;
                case "show": Show(); break;
                default: Console.WriteLine("host: unknown command " + w[0]); break;
            }
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An active object by its path from a root, such as "Canvas/PlayButton".
        /// </summary>
        private static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject go = Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent == null && t.name == parts[0])
                .Select(t => parts.Length == 1 ? t : t.Find(parts[1]))
                .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
            if (go == null)
                throw new ArgumentException("no active object " + path);
            return go;
        }

        /// <summary>
        /// As a button's click: nothing on a button that is not interactable; the method's component
        /// is taken from the object, its parents, or else the scene.
        /// </summary>
        private static void Click(GameObject go, string target, string arg)
        {
            Button button = go.GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                Console.WriteLine("host: " + go.name + " is not interactable");
                return;
            }
            string[] names = target.Split('.');
            Type type = new[] { typeof(MainMenu), typeof(CydeVik.Promotion.PromotionManager), typeof(Component) }
                .SelectMany(a => a.Assembly.GetTypes()).First(t => t.Name == names[0] && typeof(Component).IsAssignableFrom(t));
            Component component = null;
            for (Transform t = go.transform; t != null && component == null; t = t.parent)
                component = t.GetComponent(type);
            component = component ?? Object.FindObjectOfType(type) as Component;
            MethodInfo method = type.GetMethods().First(m => m.Name == names[1] && m.GetParameters().Length <= 1);
            object[] args = method.GetParameters().Select(p => arg == null || !(p.ParameterType.IsPrimitive || p.ParameterType == typeof(string))
                ? null : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(component, args);
        }

        /// <summary>
        /// As the event system does for a press, a drag or a release at a screen point: the
        /// object's handlers of that phase get the point.
        /// </summary>
        private static void Pointer(GameObject go, string phase, Vector2 position)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = position };
            foreach (Component c in go.GetComponents<Component>())
            {
                if (phase == "down" && c is IPointerDownHandler down)
                    down.OnPointerDown(data);
                else if (phase == "drag" && c is IDragHandler drag)
                    drag.OnDrag(data);
                else if (phase == "up" && c is IPointerUpHandler up)
                    up.OnPointerUp(data);
            }
        }

        /// <summary>
        /// The stand-in screen: the scene's active objects as a tree, with their texts, and where the
        /// moving bodies are.
        /// </summary>
        private static void Show()
        {
            Console.WriteLine("scene " + Application.loadedLevelName);
            foreach (GameObject root in EngineHost.SceneObjects.Where(g => g.activeSelf))
                Print(root.transform, 1);
        }

        private static void Print(Transform t, int depth)
        {
            string line = new string(' ', depth * 2) + t.name;
            Text text = t.GetComponent<Text>();
            if (text != null && text.text != string.Empty)
                line += " \"" + text.text + "\"";
            Button button = t.GetComponent<Button>();
            if (button != null && !button.interactable)
                line += " (disabled)";
            Rigidbody2D body = t.GetComponent<Rigidbody2D>();
            if (body != null && t.parent == null)
                line += string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", t.position.x, t.position.y);
            Console.WriteLine(line);
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    Print(child, depth + 1);
        }
    }
}
