// Stand-in for Unity's engine: the Android Java bridge. This is no Android device: calls are logged and answer defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject: " + className + " (no Android here)");
        }
        public void Dispose() { }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJava call: " + className + "." + methodName); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return default(ReturnType); }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJava static call: " + className + "." + methodName); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { CallStatic(methodName, args); return default(ReturnType); }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
