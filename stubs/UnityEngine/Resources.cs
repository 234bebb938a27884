// Stands in for the Unity engine: Resources, returning the assets the host registered by path.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Assets by path, such as "Oil Rig/Blockers/0/Crane" or "Main". Several may share a path.
    /// </summary>
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, Object asset)
        {
            assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        internal static void Reset()
        {
            assets.Clear();
        }

        public static Object Load(string path)
        {
            return assets.FirstOrDefault(pair => pair.Key == path).Value;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.Where(pair => pair.Key == path).Select(pair => pair.Value).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Every asset of the type at the path or in the folder below it.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = path.TrimEnd('/') + "/";
            return assets.Where(pair => pair.Key == path || pair.Key.StartsWith(folder)).Select(pair => pair.Value).OfType<T>().ToArray();
        }
    }
}
