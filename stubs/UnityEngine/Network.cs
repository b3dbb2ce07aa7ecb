// Stand-in for the Unity engine's WWW download (a real HTTP GET; the setting GAME_SERVER, a base
// URL, replaces the scheme and host of every URL) and for the Java bridge to the two Android pay
// plug-ins, which answer unpaid. Also the namespaces the scripts import but do not use.
using System;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly byte[] data;

        public string error;
        public bool isDone = true;

        /// <summary>The request is answered before the constructor returns; a coroutine yielding it resumes next frame.</summary>
        public WWW(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                url = server.TrimEnd('/') + uri.PathAndQuery;
            }
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                data = new byte[0];
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data); }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(1, 1);
                t.LoadImage(data);
                return t;
            }
        }
    }

    public class AndroidJavaObject
    {
        private readonly string receiver;

        internal AndroidJavaObject(string receiver)
        {
            this.receiver = receiver;
        }

        /// <summary>Pay(order, iap) and PayWX(order, iap): the plug-in reports back to its receiver, always unpaid.</summary>
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[pay] " + methodName + " " + args[1] + ": " + args[0]);
            GameObject target = Host.SceneObjects().FirstOrDefault(go => go.name == receiver);
            if (target != null)
            {
                target.SendMessage("PayCallBackFail", args[1]);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
        }

        /// <summary>GetInstance(receiverName, ...) gives the plug-in bound to that object.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject((string)args[0]);
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Purchasing
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Monetization
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Advertisements
{
    internal static class Namespace
    {
    }
}
