// Stand-in for the maker's web services: a small HTTP server on 127.0.0.1 serving
//  - the help pages: GET /help/<relative path> from <dataFolder>/help/;
//  - the library cloud web service, keeping everything in <dataFolder>:
//      users.json                [{ _id, email, favorites: [bucket ids] }]
//      workspaces.json           [{ _id, name, members: [e-mails] }]
//      buckets/<id>/bucket.json  the bucket (library) record, with founder and stats
//      buckets/<id>/index.xml    the library index;  buckets/<id>/files/<name>  its files;
//      buckets/<id>/cover        its cover image.
// Sign-in is a plain stand-in, no real authentication: POST /auth/login with any e-mail signs
// that user in (a user not yet in users.json is added, with a personal workspace named after the
// e-mail); the token it returns is sent back as "Authorization: Bearer <token>".
// Requests (JSON answers are { success: true, data } or { success: false, message }):
//   POST /auth/login {email, password} -> { token, user }          POST /auth/logout
//   GET  /workspaces                     -> the signed-in user's workspaces
//   GET  /buckets?workspace=<id>&favorites=true&public=true&name=<name>&phrase=<text> -> buckets
//   POST /buckets {name, workspace, public, description, company, notes} -> the new bucket
//   GET|PUT|DELETE /buckets/<id>     GET|PUT /buckets/<id>/xml     GET|PUT /buckets/<id>/cover
//   (a bucket's image is the address of its cover: only PUT /buckets/<id>/cover sets it)
//   GET  /buckets/<id>/files -> file names      GET|PUT /buckets/<id>/files/<name>
//   HEAD on any GET address answers as GET without the body (an existence check).
// Without a sign-in only public buckets are listed or read; other keys (local, withPublic) do not
// filter. A bucket's index and files are read by id without a sign-in, as the library status
// check reads the index with a plain request. Changing a bucket needs its founder or a member of
// its workspace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace WebService
{
    /// <summary>
    /// The stand-in web server; tests start it in-process with Start(0) on a free port.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly string _folder;
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private HttpListener _listener;

        /// <summary>
        /// A server keeping its data in folder (created when missing).
        /// </summary>
        public StandInServer(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(Path.Combine(folder, "buckets"));
        }

        /// <summary>
        /// http://127.0.0.1:port, without a trailing slash, once started.
        /// </summary>
        public string BaseAddress { get; private set; }

        /// <summary>
        /// Starts listening on 127.0.0.1:port; port 0 picks a free port.
        /// </summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseAddress = "http://127.0.0.1:" + port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseAddress + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _listener?.Close();
            }
            catch
            {
            }
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch
                {
                    return;
                }
                int status = 200;
                object result;
                try
                {
                    lock (_lock)
                    {
                        result = Handle(context.Request);
                    }
                }
                catch (Refusal refusal)
                {
                    status = refusal.Status;
                    result = refusal.Message;
                }
                catch (Exception e)
                {
                    status = 500;
                    result = e.Message;
                }
                Write(context.Request, context.Response, status, result);
            }
        }

        private static void Write(HttpListenerRequest request, HttpListenerResponse response, int status, object result)
        {
            try
            {
                byte[] body = result as byte[];
                if (body == null)
                {
                    var json = status < 400 ? new JObject { ["success"] = true, ["data"] = (JToken)result }
                        : new JObject { ["success"] = false, ["message"] = (string)result };
                    body = Encoding.UTF8.GetBytes(json.ToString());
                    response.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    response.ContentType = "application/octet-stream";
                }
                response.StatusCode = status;
                if (request.HttpMethod != "HEAD")
                {
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                response.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Answers one request: a byte[] is sent as it is, a JToken as the data of a successful
        /// answer; a refusal becomes an unsuccessful answer with its status and message.
        /// </summary>
        private object Handle(HttpListenerRequest request)
        {
            // HEAD (an existence check) is answered as GET without the body.
            string method = request.HttpMethod == "HEAD" ? "GET" : request.HttpMethod;
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (parts[0] == "help" && method == "GET")
            {
                string helpFolder = Path.GetFullPath(Path.Combine(_folder, "help"));
                string file = Path.GetFullPath(Path.Combine(helpFolder, string.Join(Path.DirectorySeparatorChar.ToString(), parts.Skip(1))));
                if (!file.StartsWith(helpFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    throw new Refusal(404, "no such page");
                }
                return File.ReadAllBytes(file);
            }

            string user = UserOf(request);
            string route = method + " " + parts[0] + (parts.Length > 2 ? "/" + parts[2] : "");
            if (parts.Length > 1 && parts[0] == "auth")
            {
                return parts[1] == "login" ? (object)Login(ReadJson(request)) : Logout(request);
            }
            if (route == "GET workspaces")
            {
                return new JArray(WorkspacesOf(Needed(user)).Select(w => new JObject { ["_id"] = w["_id"], ["name"] = w["name"] }));
            }
            if (parts[0] != "buckets")
            {
                throw new Refusal(404, "unknown request");
            }
            if (parts.Length == 1)
            {
                return method == "POST" ? CreateBucket(Needed(user), ReadJson(request)) : (object)ListBuckets(user, request);
            }

            JObject bucket = ReadBucket(parts[1]);
            bool readsContent = method == "GET" && parts.Length > 2;
            if (bucket == null || !(readsContent || CanSee(bucket, user)))
            {
                throw new Refusal(404, "no such bucket");
            }
            if (method != "GET" && !IsMember(bucket, Needed(user)))
            {
                throw new Refusal(403, "not a member of this bucket's workspace");
            }
            string folder = BucketFolder(parts[1]);
            switch (route)
            {
                case "GET buckets":
                    return bucket;
                case "PUT buckets":
                    return UpdateBucket(bucket, ReadJson(request));
                case "DELETE buckets":
                    Directory.Delete(folder, true);
                    return JValue.CreateNull();
                case "GET buckets/xml":
                    return ReadFile(Path.Combine(folder, "index.xml"));
                case "PUT buckets/xml":
                    return Store(bucket, Path.Combine(folder, "index.xml"), request);
                case "GET buckets/cover":
                    return ReadFile(Path.Combine(folder, "cover"));
                case "PUT buckets/cover":
                    bucket["image"] = BaseAddress + "/buckets/" + parts[1] + "/cover";
                    return Store(bucket, Path.Combine(folder, "cover"), request);
                case "GET buckets/files":
                    if (parts.Length > 3)
                    {
                        return ReadFile(Path.Combine(folder, "files", FileName(parts[3])));
                    }
                    string files = Path.Combine(folder, "files");
                    return new JArray(Directory.Exists(files) ? Directory.GetFiles(files).Select(Path.GetFileName).OrderBy(n => n) : Enumerable.Empty<string>());
                case "PUT buckets/files":
                    return Store(bucket, Path.Combine(folder, "files", FileName(parts.Length > 3 ? parts[3] : "")), request);
            }
            throw new Refusal(404, "unknown request");
        }

        private JObject Login(JObject body)
        {
            string email = (string)body["email"];
            if (string.IsNullOrWhiteSpace(email))
            {
                throw new Refusal(400, "an e-mail is needed to sign in");
            }
            JArray users = ReadList("users.json");
            var user = users.OfType<JObject>().FirstOrDefault(u => string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                user = new JObject { ["_id"] = NewId(), ["email"] = email, ["favorites"] = new JArray() };
                users.Add(user);
                WriteList("users.json", users);
                JArray workspaces = ReadList("workspaces.json");
                workspaces.Add(new JObject { ["_id"] = NewId(), ["name"] = email, ["members"] = new JArray(email) });
                WriteList("workspaces.json", workspaces);
            }
            string token = NewId();
            _tokens[token] = (string)user["email"];
            return new JObject { ["token"] = token, ["user"] = new JObject { ["_id"] = user["_id"], ["email"] = user["email"] } };
        }

        private JToken Logout(HttpListenerRequest request)
        {
            _tokens.Remove(TokenOf(request) ?? "");
            return JValue.CreateNull();
        }

        private JArray ListBuckets(string user, HttpListenerRequest request)
        {
            var query = request.QueryString;
            IEnumerable<JObject> buckets = Directory.GetDirectories(Path.Combine(_folder, "buckets"))
                .Select(d => ReadBucket(Path.GetFileName(d))).Where(b => b != null && CanSee(b, user));
            if (query["public"] == "true")
            {
                buckets = buckets.Where(IsPublic);
            }
            if (query["favorites"] == "true")
            {
                var favorites = ReadList("users.json").FirstOrDefault(u => (string)u["email"] == user)?["favorites"]?.Values<string>().ToList() ?? new List<string>();
                buckets = buckets.Where(b => favorites.Contains((string)b["_id"]));
            }
            if (!string.IsNullOrEmpty(query["workspace"]))
            {
                buckets = buckets.Where(b => (string)b["workspace"] == query["workspace"]);
            }
            if (!string.IsNullOrEmpty(query["name"]))
            {
                buckets = buckets.Where(b => string.Equals((string)b["name"], query["name"], StringComparison.OrdinalIgnoreCase));
            }
            string phrase = query["phrase"];
            if (!string.IsNullOrEmpty(phrase))
            {
                buckets = buckets.Where(b => new[] { "name", "description", "company", "notes" }
                    .Any(k => ((string)b[k] ?? "").IndexOf(phrase, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            return new JArray(buckets.OrderBy(b => (string)b["name"]));
        }

        private JObject CreateBucket(string user, JObject body)
        {
            string workspace = (string)body["workspace"];
            if (workspace != null && !WorkspacesOf(user).Any(w => (string)w["_id"] == workspace))
            {
                throw new Refusal(403, "not a member of this workspace");
            }
            string now = DateTime.Now.ToString("s");
            var bucket = new JObject
            {
                ["_id"] = NewId(),
                ["workspace"] = workspace,
                ["public"] = (bool?)body["public"] ?? false,
                ["founder"] = new JObject { ["email"] = user },
                ["createdAt"] = now,
                ["stats"] = new JObject { ["count"] = 0, ["size"] = 0 }
            };
            return UpdateBucket(bucket, body);
        }

        private JObject UpdateBucket(JObject bucket, JObject body)
        {
            string name = (string)body["name"];
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new Refusal(400, "a bucket needs a name");
            }
            bool taken = Directory.GetDirectories(Path.Combine(_folder, "buckets")).Select(d => ReadBucket(Path.GetFileName(d)))
                .Any(b => b != null && (string)b["_id"] != (string)bucket["_id"] && (string)b["workspace"] == (string)bucket["workspace"]
                    && string.Equals((string)b["name"], name, StringComparison.OrdinalIgnoreCase));
            if (taken)
            {
                throw new Refusal(409, "a bucket with this name already exists in the workspace");
            }
            foreach (string key in new[] { "name", "company", "description", "notes", "public" })
            {
                if (body[key] != null)
                {
                    bucket[key] = body[key];
                }
            }
            bucket["updatedAt"] = DateTime.Now.ToString("s");
            WriteBucket(bucket);
            return bucket;
        }

        /// <summary>
        /// Writes the request body to file and brings the bucket's stats up to date: count = the
        /// index's Family elements, size = the bytes of its files.
        /// </summary>
        private JToken Store(JObject bucket, string file, HttpListenerRequest request)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var output = File.Create(file))
            {
                request.InputStream.CopyTo(output);
            }
            string folder = BucketFolder((string)bucket["_id"]);
            int count = 0;
            try
            {
                string index = Path.Combine(folder, "index.xml");
                count = File.Exists(index) ? XDocument.Load(index).Root.Elements("Family").Count() : 0;
            }
            catch
            {
            }
            string files = Path.Combine(folder, "files");
            long size = Directory.Exists(files) ? Directory.GetFiles(files).Sum(f => new FileInfo(f).Length) : 0;
            bucket["stats"] = new JObject { ["count"] = count, ["size"] = size };
            bucket["updatedAt"] = DateTime.Now.ToString("s");
            WriteBucket(bucket);
            return bucket;
        }

        #region store

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static string FileName(string name)
        {
            if (string.IsNullOrEmpty(name) || name != Path.GetFileName(name) || name == "..")
            {
                throw new Refusal(400, "a file name is needed");
            }
            return name;
        }

        private static byte[] ReadFile(string file)
        {
            if (!File.Exists(file))
            {
                throw new Refusal(404, "no such file");
            }
            return File.ReadAllBytes(file);
        }

        private static JObject ReadJson(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            }
        }

        private JArray ReadList(string name)
        {
            string file = Path.Combine(_folder, name);
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        private void WriteList(string name, JArray list)
        {
            File.WriteAllText(Path.Combine(_folder, name), list.ToString());
        }

        private string BucketFolder(string id)
        {
            return Path.Combine(_folder, "buckets", id);
        }

        private JObject ReadBucket(string id)
        {
            string file = Path.Combine(BucketFolder(id), "bucket.json");
            return id.All(char.IsLetterOrDigit) && File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
        }

        private void WriteBucket(JObject bucket)
        {
            string folder = BucketFolder((string)bucket["_id"]);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "bucket.json"), bucket.ToString());
        }

        #endregion

        #region sign-in and access

        private static string TokenOf(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            return header != null && header.StartsWith("Bearer ") ? header.Substring(7) : null;
        }

        private string UserOf(HttpListenerRequest request)
        {
            string token = TokenOf(request);
            return token != null && _tokens.TryGetValue(token, out string email) ? email : null;
        }

        private static string Needed(string user)
        {
            if (user == null)
            {
                throw new Refusal(401, "sign in first");
            }
            return user;
        }

        private IEnumerable<JToken> WorkspacesOf(string user)
        {
            return ReadList("workspaces.json").Where(w => w["members"]?.Values<string>().Contains(user, StringComparer.OrdinalIgnoreCase) == true);
        }

        private static bool IsPublic(JObject bucket)
        {
            return (bool?)bucket["public"] == true;
        }

        private bool IsMember(JObject bucket, string user)
        {
            return user != null && (string.Equals((string)bucket["founder"]?["email"], user, StringComparison.OrdinalIgnoreCase)
                || WorkspacesOf(user).Any(w => (string)w["_id"] == (string)bucket["workspace"]));
        }

        private bool CanSee(JObject bucket, string user)
        {
            return IsPublic(bucket) || IsMember(bucket, user);
        }

        private sealed class Refusal : Exception
        {
            public Refusal(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }

        #endregion
    }
}
