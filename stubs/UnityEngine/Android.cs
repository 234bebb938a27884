// Stands in for the Unity engine: the Android Java bridge. Each call is recorded and printed;
// nothing reaches a device, but a java.io.File answers exists from the disk.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A Java object. Calls returning an object give a stand-in object, named after the member;
    /// strings come back empty and other values as their default, except exists on a java.io.File
    /// made with a path, which tells whether that file is on disk.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Every call made, as printed, in order.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        private readonly string className;
        private readonly string path;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (className == "java.io.File" && args != null && args.Length > 0)
                path = args[0] as string;
            Record("new", args);
        }

        private AndroidJavaObject(string className)
        {
            this.className = className;
        }

        protected AndroidJavaObject(string className, bool isClass)
        {
            this.className = className;
            Record("class", new object[0]);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "exists" && path != null && typeof(T) == typeof(bool))
                return (T)(object)System.IO.File.Exists(path);
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Result<T>(fieldName);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return "<" + className + ">";
        }

        private void Record(string member, object[] args)
        {
            string call = "Android: " + className + "." + member;
            if (args != null)
                call += "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a))) + ")";
            Calls.Add(call);
            Console.WriteLine(call);
        }

        private static T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(member);
            if (typeof(T) == typeof(string))
                return (T)(object)string.Empty;
            return default(T);
        }
    }

    /// <summary>
    /// A Java class, for its static members.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
