// Stand-in of the Android host (not Android itself): Java classes and objects that only log
// each call to the Debug log; a call that asks for an object gets another such stand-in.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Log("new", args);
        }
        protected void Log(string member, object[] args) =>
            Debug.Log("Android " + ClassName + "." + member + "(" + string.Join(", ", args ?? Array.Empty<object>()) + ")");
        static T Result<T>(string className) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;

        public void Call(string method, params object[] args) => Log(method, args);
        public T Call<T>(string method, params object[] args) { Log(method, args); return Result<T>(method); }
        public T CallStatic<T>(string method, params object[] args) { Log(method, args); return Result<T>(method); }
        public T GetStatic<T>(string field) { Log(field, null); return Result<T>(field); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
