// Stand-in for the demo library's servers (Seltalio.Common): the settings server that
// OnlineSettings downloads from and the logging service that EventLogger posts to. One
// HttpListener on 127.0.0.1 only; point the library at it with SELTALIO_SERVER=http://127.0.0.1:PORT.
//   GET  /settings.json      the settings file it was given (404 without one), with an ETag and
//                            Cache-Control: max-age=settingsMaxAge
//   POST /api/v3/log         prints and keeps the body, answers 200; or failStatus (with
//                            Retry-After: retryAfter when set) while failStatus is not 0
//   GET  /control?failStatus=503&retryAfter=10   sets those two (failStatus=0 answers normally again)
//   GET  /control            the number of log posts kept
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// The local settings and logging server; usable in-process from a test through Start/Stop.
    /// </summary>
    public class LocalServer
    {
        public const string SETTINGS_PATH = "/settings.json";
        public const string LOG_PATH = "/api/v3/log";
        public const string CONTROL_PATH = "/control";

        private readonly List<string> _received = new List<string>();
        private HttpListener _listener;
        private Thread _thread;

        /// <summary>File served at SETTINGS_PATH; null answers 404.</summary>
        public string settingsFile;

        /// <summary>Seconds the settings may be reused before asking again.</summary>
        public int settingsMaxAge;

        /// <summary>Status for log posts; 0 accepts them.</summary>
        public volatile int failStatus;

        /// <summary>Retry-After value sent with failStatus; null sends none.</summary>
        public volatile string retryAfter;

        public int port { get; private set; }

        /// <summary>Base URL to put in SELTALIO_SERVER.</summary>
        public string baseUrl
        {
            get { return "http://127.0.0.1:" + port; }
        }

        /// <summary>The bodies of the log posts accepted so far, oldest first.</summary>
        public List<string> received
        {
            get { lock (_received) { return new List<string>(_received); } }
        }

        /// <summary>Starts listening; port 0 picks a free port.</summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            this.port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(baseUrl + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "LocalServer" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // Stop closed the listener
                }

                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[Server] " + context.Request.Url + " failed: " + e.Message);
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string method = request.HttpMethod;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Console.WriteLine("[Server] " + method + " " + request.Url.PathAndQuery + " client: " + request.Headers["X-Client-Info"]);

            if (method == "GET" && path == SETTINGS_PATH && settingsFile != null)
            {
                byte[] data = File.ReadAllBytes(settingsFile);
                string etag = "\"" + Convert.ToHexString(SHA1.HashData(data)) + "\"";
                response.Headers["ETag"] = etag;
                response.Headers["Cache-Control"] = "max-age=" + settingsMaxAge;
                if (request.Headers["If-None-Match"] == etag)
                {
                    Console.WriteLine("[Server] settings not modified");
                    response.StatusCode = 304;
                    return;
                }
                Write(response, 200, "application/json", data);
            }
            else if (method == "POST" && path == LOG_PATH)
            {
                int status = failStatus;
                if (status != 0)
                {
                    Console.WriteLine("[Server] log rejected with " + status + ": " + body);
                    if (retryAfter != null)
                    {
                        response.Headers["Retry-After"] = retryAfter;
                    }
                    Write(response, status, "text/plain", Encoding.UTF8.GetBytes("rejected"));
                    return;
                }
                int count;
                lock (_received)
                {
                    _received.Add(body);
                    count = _received.Count;
                }
                Console.WriteLine("[Server] log #" + count + ": " + body);
                Write(response, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
            }
            else if (path == CONTROL_PATH)
            {
                if (request.QueryString["failStatus"] != null)
                {
                    failStatus = int.Parse(request.QueryString["failStatus"]);
                    retryAfter = request.QueryString["retryAfter"];
                    Console.WriteLine("[Server] failStatus " + failStatus + ", retryAfter " + (retryAfter ?? "none"));
                }
                Write(response, 200, "text/plain", Encoding.UTF8.GetBytes("received " + received.Count));
            }
            else
            {
                Write(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, byte[] data)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
