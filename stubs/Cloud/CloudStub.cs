// Stand-in replacement of the cloud REST API: serves the routes the app calls from memory on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DRAVEVIO.Cloud.Stub
{
    /// <summary>
    /// What is posted is stored and read back; ids are assigned on add. Every route but sign-in
    /// needs a bearer token that sign-in issued.
    /// </summary>
    public sealed partial class CloudStub : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<(string Method, Regex Path, Func<Request, JsonNode> Handle)> _routes = new List<(string, Regex, Func<Request, JsonNode>)>();
        private readonly Dictionary<string, JsonArray> _store = new Dictionary<string, JsonArray>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private int _nextId = 1;

        private CloudStub()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            AddRoutes();
            // The organization's own asset group and plant (with its position), which assets are added to.
            Items("assetGroup").Add(new JsonObject { ["assetGroupID"] = 1, ["assetGroupName"] = "Organization" });
            // A second group of the organization, which an asset can be transferred to.
            Items("assetGroup").Add(new JsonObject { ["assetGroupID"] = 2, ["assetGroupName"] = "Maintenance" });
            Add("plant", "plantID", new JsonObject { ["plantName"] = "Plant 1", ["uniqueID"] = "plant-1", ["organizationID"] = 1,
                ["locationLatitude"] = "48.1374", ["locationLongitude"] = "11.5755" });
            // The sensors the maker registered: those the host's simulated radio serves, by their
            // identifier (the advertised name unless the data names another), firmware, if known,
            // basic subscription (its level), MAC address (its BLE id) and signal strength; a gateway (the data
            // names its agent's version) with its name and versions.
            var sensors = Path.Combine(AppContext.BaseDirectory, "Data", "sensors.json");
            if (File.Exists(sensors))
                foreach (var device in JsonNode.Parse(File.ReadAllText(sensors))["devices"].AsArray())
                {
                    var sensor = Sensor((device["sensorIdentifier"] ?? device["name"]).ToString(), 0, true);
                    sensor["firmwareVersion"] = device["firmwareVersion"]?.DeepClone();
                    sensor["subscription"] = new JsonObject { ["isBasicSubscription"] = true, ["subscriptionLevel"] = new JsonObject { ["id"] = 1, ["name"] = "Basic", ["description"] = "Basic" } };
                    sensor["properties"].AsArray().Add(new JsonObject { ["propertyKey"] = "MAC", ["propertyName"] = "MAC", ["propertyValue"] = device["id"].DeepClone() });
                    sensor["rssi"] = device["rssi"]?.DeepClone();
                    if (device["appVersion"] != null)
                        sensor["gateway"] = new JsonObject
                        {
                            ["deviceName"] = device["name"].DeepClone(), ["appVersion"] = device["appVersion"].DeepClone(),
                            ["acFirmwareVersion"] = device["firmwareVersion"]?.DeepClone(), ["acContainerVersion"] = device["containerVersion"]?.DeepClone()
                        };
                }
            // The released firmware per sensor type and version, with its features, measurement types
            // and, for an update, its file (base64 content).
            foreach (var released in DataFile("firmware.json").AsArray().ToList())
            {
                var firmware = Add("firmware", "firmwareID", released.DeepClone());
                if (firmware["content"] != null)
                    firmware["firmwarePath"] = $"/Firmware/File/{firmware["firmwareID"]}";
            }
            // The asset types with their nameplate properties, which the nameplate pages are built from,
            // and the sensor types with their configuration profiles.
            foreach (var assetType in DataFile("assettypes.json").AsArray().ToList())
                Items("assetType").Add(assetType.DeepClone());
            foreach (var sensorType in DataFile("sensortypes.json").AsArray().ToList())
                Items("sensorType").Add(sensorType.DeepClone());
            // The bearings by part number with their dimensions, which a SALT nameplate reads.
            foreach (var bearing in DataFile("bearings.json").AsArray().ToList())
                Items("bearing").Add(bearing.DeepClone());
        }

        private static JsonNode DataFile(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name)));

        public string Url { get; }

        public static CloudStub Start()
        {
            var stub = new CloudStub();
            stub._listener.Start();
            Task.Run(stub.ServeAsync);
            return stub;
        }

        public void Dispose() => _listener.Close();

        private void Route(string method, string path, Func<Request, JsonNode> handle) =>
            _routes.Add((method, new Regex("^" + Regex.Replace(path, "{(\\w+)}", "(?<$1>[^/]+)") + "/?$", RegexOptions.IgnoreCase), handle));

        private JsonArray Items(string collection) =>
            _store.TryGetValue(collection, out var items) ? items : _store[collection] = new JsonArray();

        private JsonObject Add(string collection, string idName, JsonNode item)
        {
            var added = item?.AsObject() ?? new JsonObject();
            added[idName] = _nextId++;
            Items(collection).Add(added);
            return added;
        }

        private JsonObject Find(string collection, string key, string value) =>
            Items(collection).OfType<JsonObject>().FirstOrDefault(i => i[key]?.ToString() == value)
            ?? throw new StubException(HttpStatusCode.NotFound, "NotFound", $"No {collection} with {key} {value}");

        /// <summary>
        /// An update leaves the members it sends as null unchanged.
        /// </summary>
        private static JsonObject Merge(JsonObject target, JsonNode changes)
        {
            foreach (var pair in changes?.AsObject().Where(p => p.Value != null).ToList() ?? new List<KeyValuePair<string, JsonNode>>())
                target[pair.Key] = pair.Value.DeepClone();
            return target;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var status = HttpStatusCode.OK;
            JsonNode answer;
            lock (_store)
            {
                try
                {
                    answer = Dispatch(context.Request);
                }
                catch (StubException e)
                {
                    status = e.Status;
                    answer = new JsonObject { ["errorCode"] = e.Code, ["message"] = e.Message };
                }
            }
            var bytes = answer == null ? Array.Empty<byte>() : answer is JsonValue value && value.TryGetValue(out byte[] raw) ? raw : Encoding.UTF8.GetBytes(answer.ToJsonString());
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JsonNode Dispatch(HttpListenerRequest httpRequest)
        {
            var path = httpRequest.Url.AbsolutePath;
            foreach (var route in _routes.Where(r => r.Method == httpRequest.HttpMethod))
            {
                var match = route.Path.Match(path);
                if (!match.Success)
                    continue;
                var request = new Request(httpRequest, match);
                if (route.Handle != (Func<Request, JsonNode>)SignIn && route.Handle != (Func<Request, JsonNode>)FirmwareFile && route.Handle != (Func<Request, JsonNode>)PictureFile && !_tokens.Contains(request.Token ?? string.Empty))
                    throw new StubException(HttpStatusCode.Unauthorized, "Unauthorized", "Sign in first");
                return route.Handle(request);
            }
            throw new StubException(HttpStatusCode.NotFound, "NotFound", $"No route {httpRequest.HttpMethod} {path}");
        }

        private sealed class Request
        {
            private readonly HttpListenerRequest _request;
            private readonly Match _match;

            public Request(HttpListenerRequest request, Match match)
            {
                _request = request;
                _match = match;
                using var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8);
                var text = reader.ReadToEnd();
                Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }

            public JsonNode Body { get; }

            public string Token => _request.Headers["Authorization"]?.Replace("Bearer", string.Empty).Trim();

            public string this[string name] => _match.Groups[name].Success ? Uri.UnescapeDataString(_match.Groups[name].Value) : _request.QueryString[name];
        }

        private sealed class StubException : Exception
        {
            public StubException(HttpStatusCode status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }

            public HttpStatusCode Status { get; }

            public string Code { get; }
        }
    }
}
