// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java side's
// com.unity3d.player.UnityPlayer: a call reaches the activity stand-in's method by name, and its
// answers come back through UnitySendMessage on a later frame. Each call is printed but the cloud
// check, which every save asks.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Convert.ChangeType(Invoke(methodName, args), typeof(T));
        }

        object Invoke(string methodName, object[] args)
        {
            if (methodName != "isCloudDevice")
                Console.WriteLine("android: " + methodName + "(" + string.Join(", ", args) + ")");
            MethodInfo method = target.GetType().GetMethod(methodName);
            if (method == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            return method.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
                throw new MissingFieldException(className, fieldName);
            return (T)(object)new AndroidJavaObject(com.unity3d.player.UnityPlayer.currentActivity);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>The host's activity, set by the start.</summary>
        public static object currentActivity;

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Console.WriteLine("android -> " + gameObjectName + "." + methodName + ": " + message);
            EngineLoop.SendMessageLater(gameObjectName, methodName, message);
        }
    }
}
