// A plain stand-in for Unity's bridge to Java on Android, not Unity: AndroidJavaClass and
// AndroidJavaObject, reaching methods by name.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java object; Call reaches its methods by name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Calls a method that returns nothing.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        /// <summary>
        /// Calls a method and returns its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return (T)GetType().GetMethod(methodName).Invoke(this, args);
        }

        /// <summary>
        /// Lets go of the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A Java class; its static field currentActivity is the game's activity.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Finds a class by name.
        /// </summary>
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>
        /// Reads a static field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }
}
