// Stands in for the game's servers (params, recommendations, pay orders):
// serves plain files from a folder, on loopback (127.0.0.1) only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs
{
    public class GameServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        public string Url { get; private set; }

        private GameServer(string root)
        {
            this.root = Path.GetFullPath(root);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public static GameServer Start(string root = null)
        {
            return new GameServer(root ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "www"));
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            string file = Path.Combine(root, path.TrimStart('/'));
            byte[] body = null;
            foreach (string prefix in new[] { "/alipay_get_orderinfo/", "/wxpay_get_orderinfo/" })
            {
                if (path.StartsWith(prefix))
                {
                    body = Encoding.UTF8.GetBytes("order=" + path.Substring(prefix.Length));
                }
            }
            if (body == null && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            body = body ?? new byte[0];
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Stop()
        {
            listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
