// Stand-in for the outside storage service that SousChefSettings calls: it keeps the records in
// memory, for as long as it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StorageService
{
    /// <summary>
    /// POST /api/data/ with {org, data_type, raw_data} stores a record (201 Created, no body);
    /// GET /api/data/?org=…&amp;data_type=… gives the last one stored for them (200), or 204 No Content.
    /// </summary>
    public class StorageServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<JObject> _records = new List<JObject>();

        /// <param name="prefix">such as http://127.0.0.1:5080/api/data/</param>
        public StorageServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                using (var response = context.Response)
                {
                    response.StatusCode = Answer(context.Request, out var body);
                    response.KeepAlive = false;
                    var bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                    response.ContentType = "application/json";
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        private int Answer(HttpListenerRequest request, out JObject body)
        {
            body = null;
            lock (_records)
            {
                if (request.HttpMethod == "POST")
                {
                    var posted = JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                    _records.Add(new JObject
                    {
                        ["id"] = _records.Count + 1,
                        ["org"] = (string)posted["org"],
                        ["data_type"] = (string)posted["data_type"],
                        ["raw_data"] = (string)posted["raw_data"]
                    });
                    return 201;
                }
                if (request.HttpMethod != "GET") return 405;
                body = _records.LastOrDefault(r => (string)r["org"] == request.QueryString["org"]
                                                   && (string)r["data_type"] == request.QueryString["data_type"]);
                return body == null ? 204 : 200;
            }
        }

        public void Dispose() => _listener.Close();

        /// <summary>Runs the server until Enter is pressed: StorageService.exe [port], 5080 by default.</summary>
        public static void Main(string[] args)
        {
            var prefix = $"http://127.0.0.1:{(args.Length > 0 ? args[0] : "5080")}/api/data/";
            using (new StorageServer(prefix))
            {
                Console.WriteLine("Storage service stand-in at " + prefix + " (Enter stops it)");
                Console.ReadLine();
            }
        }
    }
}
