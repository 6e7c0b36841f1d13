// Stand-in for Unity's engine: the Android Java bridge and the game's native plugin. This is no Android device: calls are logged, objects handed back are logged stand-ins, other answers are defaults.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const string NativePlugin = "dalvelor.com.ttunityplugin.TTPluginClass";

        // An alert of the native plugin is up until the host answers it.
        internal static bool alertShown;

        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject: " + className + " (no Android here)");
        }

        // An object the bridge hands back (an activity, a chooser), named by where it came from.
        AndroidJavaObject(string name, bool handedBack) { className = name; }

        public void Dispose() { }

        public void Call(string methodName, params object[] args)
        {
            string call = Describe(methodName, args);
            calls.Add(call);
            Debug.Log("AndroidJava call: " + className + "." + call);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return Answer<ReturnType>(className + "." + Describe(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJava static call: " + className + "." + Describe(methodName, args)); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            if (className == NativePlugin && methodName == "showAlert")
            {
                // (activity, title, message, accept, neutral, reject): the alert is up; its answer comes later.
                Debug.Log("Alert shown: " + args[1] + " [" + args[3] + "] [" + args[4] + "] [" + args[5] + "]");
                alertShown = true;
                return (ReturnType)(object)true;
            }
            return Answer<ReturnType>(className + "." + Describe(methodName, args));
        }

        // A constant (such as Intent.EXTRA_TEXT) answers its own name.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return typeof(FieldType) == typeof(string) ? (FieldType)(object)(className + "." + fieldName) : Answer<FieldType>(className + "." + fieldName);
        }

        static string Describe(string methodName, object[] args) { return methodName + "(" + string.Join(", ", args) + ")"; }

        static T Answer<T>(string name)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T);
        }

        // The object and the calls made on it, as an argument shows it in the log.
        public override string ToString() { return calls.Count == 0 ? className : className + " {" + string.Join("; ", calls) + "}"; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
