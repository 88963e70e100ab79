// Part of the valvira web service stand-in (see Program.cs): the pages and API it serves.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ValviraServer
{
    class Service
    {
        private readonly List<string[]> users;
        private readonly JArray transcoders;
        private readonly Dictionary<string, string> signIns = new Dictionary<string, string>();
        private readonly Dictionary<string, JObject> apps = new Dictionary<string, JObject>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, JObject> storages = new Dictionary<string, JObject>();
        // The one browser's signed-in user, an index into users.
        private int browserUser;

        public Service(List<string[]> users, JArray transcoders)
        {
            this.users = users;
            this.transcoders = transcoders;
        }

        private class Reply
        {
            public int Status = 200;
            public string Body = "";
            public string ContentType = "application/json";
            public string Location;
        }

        public void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            Reply reply = Route(request, body);
            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} {reply.Status}");

            HttpListenerResponse response = context.Response;
            response.StatusCode = reply.Status;
            response.ContentType = reply.ContentType;
            if (reply.Location != null)
            {
                response.RedirectLocation = reply.Location;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private Reply Route(HttpListenerRequest request, string body)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            // The browser's pages
            if (Is(request, path, "GET", "authenticate/*/*"))
            {
                signIns[path[1]] = users[browserUser][0];
                return Page($"Signed in to valvira as {users[browserUser][0]}. You can close this page.");
            }
            if (Is(request, path, "GET", "login"))
            {
                browserUser = (browserUser + 1) % users.Count;
                return new Reply { Status = 302, Location = request.QueryString["next"] ?? "/", ContentType = "text/plain" };
            }
            if (Is(request, path, "GET", "admin/storages/*/settings"))
            {
                return storages.TryGetValue(path[2], out JObject shown)
                    ? Page($"Advanced settings of storage {shown["name"]} ({shown["id"]})")
                    : Error(404, "No such storage");
            }

            // The sign-in poll, before the app has credentials
            if (Is(request, path, "GET", "API/auth/v1/apps/external/auth/*"))
            {
                if (!signIns.TryGetValue(path[6], out string signedIn))
                {
                    return Error(404, "Not signed in yet");
                }
                signIns.Remove(path[6]);
                JObject app = NewApp("QuameRex sign-in", signedIn);
                return Json(200, new JObject { ["app_id"] = app["id"], ["token"] = NewToken(app), ["date_created"] = DateTime.UtcNow.ToString("o") });
            }

            if (path[0] != "API")
            {
                return Error(404, "No such page");
            }
            string appId = request.Headers["App-ID"];
            string token = request.Headers["Auth-Token"];
            if (token == null || !tokens.TryGetValue(token, out string tokenApp) || tokenApp != appId)
            {
                return Error(401, "Invalid App-ID or Auth-Token");
            }

            if (Is(request, path, "GET", "API/users/v1/users/current"))
            {
                string userId = (string)apps[appId]["default_user_id"];
                return Json(200, new JObject { ["id"] = userId, ["type"] = users.First(u => u[0] == userId)[1] });
            }
            if (Is(request, path, "POST", "API/files/v1/storages"))
            {
                JObject storage = JObject.Parse(body);
                storage["id"] = Guid.NewGuid().ToString();
                storages[(string)storage["id"]] = storage;
                return Json(201, storage);
            }
            if (Is(request, path, "GET", "API/files/v1/storages"))
            {
                var listed = storages.Values
                    .Where(s => (string)s["method"] == request.QueryString["method"])
                    .OrderBy(s => (string)s["name"], StringComparer.Ordinal)
                    .ToList();
                return Json(200, new JObject { ["objects"] = new JArray(listed) });
            }
            if (Is(request, path, "PATCH", "API/files/v1/storages/*"))
            {
                if (!storages.TryGetValue(path[4], out JObject storage))
                {
                    return Error(404, "No such storage");
                }
                JObject changes = JObject.Parse(body);
                storage["name"] = changes["name"] ?? storage["name"];
                ((JObject)storage["settings"]).Merge(changes["settings"]);
                return Json(200, storage);
            }
            if (Is(request, path, "DELETE", "API/files/v1/storages/*"))
            {
                return storages.Remove(path[4]) ? new Reply { Status = 204 } : Error(404, "No such storage");
            }
            if (Is(request, path, "GET", "API/files/v1/transcoders"))
            {
                return Json(200, new JObject { ["objects"] = transcoders });
            }
            if (Is(request, path, "PUT", "API/files/v1/storages/*/transcoders/*"))
            {
                JToken transcoder = transcoders.FirstOrDefault(t => (string)t["id"] == path[6]);
                if (!storages.ContainsKey(path[4]) || transcoder == null)
                {
                    return Error(404, "No such storage or transcoder");
                }
                transcoder["storage_id"] = path[4];
                return Json(200, (JObject)transcoder);
            }
            if (Is(request, path, "POST", "API/auth/v1/apps"))
            {
                JObject asked = JObject.Parse(body);
                JObject app = NewApp((string)asked["name"], (string)asked["default_user_id"]);
                return Json(201, app);
            }
            if (Is(request, path, "GET", "API/auth/v1/apps/*"))
            {
                return apps.TryGetValue(path[4], out JObject app) ? Json(200, app) : Error(404, "No such app");
            }
            if (Is(request, path, "POST", "API/auth/v1/apps/*/token"))
            {
                return apps.TryGetValue(path[4], out JObject app)
                    ? Json(201, new JObject { ["app_id"] = app["id"], ["token"] = NewToken(app) })
                    : Error(404, "No such app");
            }
            return Error(404, "No such page");
        }

        /// <summary>True when the request has this method and its path these segments, * standing for any one.</summary>
        private static bool Is(HttpListenerRequest request, string[] path, string method, string pattern)
        {
            string[] parts = pattern.Split('/');
            return request.HttpMethod == method
                && parts.Length == path.Length
                && parts.Zip(path, (part, segment) => part == "*" || part == segment).All(match => match);
        }

        private JObject NewApp(string name, string defaultUserId)
        {
            var app = new JObject { ["id"] = Guid.NewGuid().ToString(), ["name"] = name, ["default_user_id"] = defaultUserId };
            apps[(string)app["id"]] = app;
            return app;
        }

        private string NewToken(JObject app)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = (string)app["id"];
            return token;
        }

        private static Reply Json(int status, JObject body)
        {
            return new Reply { Status = status, Body = body.ToString() };
        }

        private static Reply Page(string text)
        {
            return new Reply { Body = text + "\n", ContentType = "text/plain" };
        }

        private static Reply Error(int status, string message)
        {
            return Json(status, new JObject { ["errors"] = new JArray(message) });
        }
    }
}
