// Stand-in for the engine's Android Java bridge (AndroidJavaClass/AndroidJavaObject): each call is
// handed to the device stand-in, AndroidDevice, by Java class name and method name.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;

        /// <summary>
        /// The arguments are ignored, where Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidDevice.Invoke(className, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(AndroidDevice.Invoke(className, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidDevice.Invoke(className, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(AndroidDevice.Invoke(className, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            // Sent as a method call by field name, where Unity reads the Java static field.
            return Convert<T>(AndroidDevice.Invoke(className, fieldName, new object[0]));
        }

        static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
