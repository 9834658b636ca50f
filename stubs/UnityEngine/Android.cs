// Stand-in for the Android platform behind Unity's Java bridge: the activity answers as the platform
// would, by UnitySendMessage, delivered at the start of the next frame. Billing answers unpaid.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The switch code the platform answers with.
        public static string code = "1";

        // Billing answers unpaid; only a test's own call sets this.
        public static bool paid;

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        public void Call(string methodName, params object[] args)
        {
            Engine.Write(string.Join(" ", args.Prepend(methodName)));
            if (methodName == "doPay" && (int)args[0] == 1) Send("Begin", "BuyResult", paid ? "1" : "0");
            if (methodName == "doPay" && (int)args[0] == 2) Send("Sphere", "Buy_Fuhuo_CallBack", paid ? "1" : "0");
            if (methodName == "kaiguan2") Send("Sphere", "Kaiguan2", code);
        }

        internal static void Loaded(string scene)
        {
            if (scene == "Begin") Send("Begin", "Kaiguan1", code);
        }

        static void Send(string target, string method, string arg) => Engine.messages.Enqueue((target, method, arg));

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
