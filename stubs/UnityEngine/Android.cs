// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject. Off Android, creating one throws, as
// in Unity. On Android (a test's choice of platform) each Java object is a plain recorder: every
// call made to it is kept in Calls, and a test plays the Java side's answers itself (Answer, or
// SendMessage to the object that asked). UnityPlayer's currentActivity is the app's activity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call the scripts made on a Java object: (class, method, arguments).</summary>
        public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();
        /// <summary>The Java side's answer to a call that returns a value, when a test gives one.</summary>
        public static Func<string, string, object[], object> Answer;
        static readonly Dictionary<string, AndroidJavaObject> activities = new Dictionary<string, AndroidJavaObject>();

        public string className { get; }

        public AndroidJavaObject(string className, params object[] args)
        {
            if (Application.platform != RuntimePlatform.Android)
                throw new Exception("JNI: AndroidJavaObject (" + className + ") can only be used on Android.");
            this.className = className;
        }

        internal static void Reset() { Calls.Clear(); Answer = null; activities.Clear(); }

        object Record(string method, object[] args)
        {
            Calls.Add((className, method, args));
            return Answer?.Invoke(className, method, args);
        }
        static T As<T>(object value) => value is T t ? t : default;

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T Call<T>(string methodName, params object[] args) => As<T>(Record(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args)
        {
            object answer = Record(methodName, args);
            if (answer == null && typeof(T) == typeof(AndroidJavaObject)) answer = new AndroidJavaObject(className + "." + methodName);
            return As<T>(answer);
        }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default;
            string key = className + "." + fieldName;
            if (!activities.TryGetValue(key, out AndroidJavaObject o)) activities[key] = o = new AndroidJavaObject(key);
            return (T)(object)o;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
