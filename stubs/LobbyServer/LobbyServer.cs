// Stand-in for the lobby web server: an HttpListener on 127.0.0.1 answering the lobby's API calls
// from its own data file (data/server.json). It checks each signed call's MD5 sign as the lobby's
// SystemPath builds it, keeps favourites, points and permissions while it runs, and records what
// the log center was sent. Status numbers are the lobby's ConnectStatus values.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PribeLor.SmartTvLobby.Settings;

namespace LobbyServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly string key;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, Dictionary<string, PermissionType>> permissions = new Dictionary<string, Dictionary<string, PermissionType>>();
        /// <summary>The bodies posted to the log center, in order.</summary>
        public readonly List<string> logCenter = new List<string>();
        public readonly int port;

        public Server()
        {
            data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LobbyServerData", "server.json")));
            key = (string)data["key"];
            port = (int)data["port"];
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + port; } }

        // ---- what a test's own call may set ----

        public void SetPoints(string username, int points) { Account("username", username)["points"] = points; }

        public void SetPermission(string username, string gameId, PermissionType permission)
        {
            string dyid = (string)Account("username", username)["dyid"];
            if (!permissions.ContainsKey(dyid)) permissions[dyid] = new Dictionary<string, PermissionType>();
            permissions[dyid][gameId] = permission;
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer;
                string type = "application/json";
                try
                {
                    lock (data) answer = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(context.Request.Url.Query), body, ref type);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    answer = Encoding.UTF8.GetBytes(e.Message);
                }
                if (answer == null) context.Response.StatusCode = 404;
                context.Response.ContentType = type;
                context.Response.OutputStream.Write(answer ?? new byte[0]);
                context.Response.Close();
            }
        }

        private static string MD5Hex(string s)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        private bool Signed(NameValueCollection q, params string[] names)
        {
            return q["sign"] == MD5Hex(string.Concat(names.Select(n => q[n])) + key);
        }

        private JObject Account(string field, string value)
        {
            return data["accounts"].Cast<JObject>().FirstOrDefault(a => (string)a[field] == value);
        }

        private JObject Member(NameValueCollection q)
        {
            JObject account = Account("dyid", q["dyid"]);
            string token;
            return account != null && tokens.TryGetValue(q["dyid"], out token) && token == q["token"] ? account : null;
        }

        private IEnumerable<JObject> Games { get { return data["games"].Cast<JObject>(); } }

        private static byte[] Json(object o) { return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o)); }
        private static byte[] Status(ConnectStatus status) { return Json(new { status = (int)status }); }

        private string Image(string name) { return Url + "/images/" + name + ".png"; }

        private byte[] Answer(string path, NameValueCollection q, string body, ref string type)
        {
            switch (path)
            {
                case "/old/getAmountList":
                    return Json(new { status = (int)ConnectStatus.Complete, rate = (int)data["rate"] });
                case "/api/lobbySignIn":
                {
                    if (!Signed(q, "username", "password", "oem")) return Status(ConnectStatus.None);
                    if (!data["oems"].Values<string>().Contains(q["oem"])) return Status(ConnectStatus.OemError);
                    JObject account = Account("username", q["username"]);
                    if (account == null) return Status(ConnectStatus.AccountError);
                    if (MD5Hex((string)account["password"]) != q["password"]) return Status(ConnectStatus.PasswordError);
                    string dyid = (string)account["dyid"];
                    tokens[dyid] = Guid.NewGuid().ToString("N");
                    return Json(new { status = (int)ConnectStatus.Complete, dyid, token = tokens[dyid] });
                }
                case "/api/lobbySignOut":
                    if (!Signed(q, "dyid", "token") || Member(q) == null) return Status(ConnectStatus.MemberTokenFail);
                    tokens.Remove(q["dyid"]);
                    return Status(ConnectStatus.Complete);
                case "/api/getBannerGameList":
                    if (!Signed(q, "oem")) return Status(ConnectStatus.None);
                    if (!data["oems"].Values<string>().Contains(q["oem"])) return Status(ConnectStatus.OemError);
                    return Json(new
                    {
                        status = (int)ConnectStatus.Complete,
                        list = data["banners"].Select(b => new
                        {
                            slot = (int)b["slot"],
                            imageUrl = Image("banner" + b["slot"]),
                            imageVersion = (int)b["imageVersion"],
                            type = (int)b["type"],
                            options = b["options"].ToString(Formatting.None),
                            detailcount = b["details"].Count(),
                            detaillist = b["details"].Select(d => new { imageUrl = Image((string)d) })
                        })
                    });
                case "/api/getGameList":
                {
                    int listType = int.Parse(q["type"]);
                    if (!(listType == 0 ? Signed(q, "oem", "type", "start", "length") : Signed(q, "oem", "dyid", "token", "type", "start", "length")))
                        return Status(ConnectStatus.None);
                    if (!data["oems"].Values<string>().Contains(q["oem"])) return Status(ConnectStatus.OemError);
                    IEnumerable<JObject> games = Games;
                    if (listType != 0)
                    {
                        JObject member = Member(q);
                        if (member == null) return Status(ConnectStatus.MemberTokenFail);
                        string[] ids = member[listType == 1 ? "favorites" : "recent"].Values<string>().ToArray();
                        games = ids.Select(id => Games.First(g => (string)g["gameId"] == id));
                    }
                    JObject[] all = games.ToArray();
                    return Json(new
                    {
                        status = (int)ConnectStatus.Complete,
                        totalcount = all.Length,
                        list = all.Skip(int.Parse(q["start"]) - 1).Take(int.Parse(q["length"])).Select(g => new
                        {
                            gameId = (string)g["gameId"], type = (int)g["type"], name = (string)g["name"],
                            packageName = (string)g["packageName"], imageUrl = Image((string)g["gameId"]), imageVersion = (int)g["imageVersion"]
                        })
                    });
                }
                case "/api/getGameInfo":
                {
                    if (!Signed(q, "oem", "gameid")) return Status(ConnectStatus.None);
                    if (!data["oems"].Values<string>().Any(o => int.Parse(o).ToString() == q["oem"])) return Status(ConnectStatus.OemError);
                    JObject g = Games.FirstOrDefault(x => (string)x["gameId"] == q["gameid"]);
                    if (g == null) return Status(ConnectStatus.None);
                    JObject info = (JObject)g.DeepClone();
                    info["status"] = (int)ConnectStatus.Complete;
                    info["imageUrl"] = Image((string)g["gameId"]);
                    info["captures"] = new JArray(Enumerable.Range(0, (int)g["captures"]).Select(i => new JObject { ["url"] = Image(g["gameId"] + "capture" + i), ["version"] = 1 }));
                    return Json(info);
                }
                case "/api/lobbyGetUserCommSnapshot":
                {
                    if (!Signed(q, "dyid", "token", "type")) return Status(ConnectStatus.None);
                    JObject member = Member(q);
                    if (member == null) return Status(ConnectStatus.MemberTokenFail);
                    if (q["type"] == "5")
                    {
                        return Json(new { status = (int)ConnectStatus.Complete, conditionslist = new[] { new { credentials = (bool)member["verified"] } } });
                    }
                    Dictionary<string, PermissionType> own;
                    permissions.TryGetValue(q["dyid"], out own);
                    return Json(new
                    {
                        status = (int)ConnectStatus.Complete,
                        rantlist = Games.Select(g =>
                        {
                            PermissionType p = own != null && own.ContainsKey((string)g["gameId"]) ? own[(string)g["gameId"]] : PermissionType.Trial;
                            return new { gameid = (string)g["gameId"], permission = (int)p, remainingTime = p == PermissionType.MonthlyRent ? 24 * 30 : 0 };
                        })
                    });
                }
                case "/api/lobbyGetUserRechargeLog":
                {
                    if (!Signed(q, "dyid", "token", "start", "length")) return Status(ConnectStatus.None);
                    if (Member(q) == null) return Status(ConnectStatus.MemberTokenFail);
                    JToken log = data["rechargeLog"][q["dyid"]] ?? new JArray();
                    return Json(new { status = (int)ConnectStatus.Complete, list = log.Skip(int.Parse(q["start"]) - 1).Take(int.Parse(q["length"])) });
                }
                case "/old/buyGame":
                {
                    if (!Signed(q, "userid", "gameid", "type", "orderid", "price")) return Status(ConnectStatus.None);
                    JObject account = Account("dyid", q["userid"]);
                    if (account == null) return Status(ConnectStatus.AccountError);
                    // The game's own monthly price is charged, whatever price the request names.
                    int price = (int)Games.First(g => (string)g["gameId"] == q["gameid"])["pricelist"].First(p => (string)p["type"] == "Y")["price"];
                    int points = (int)account["points"];
                    if (points < price) return Status(ConnectStatus.LackOfBalance);
                    account["points"] = points - price;
                    SetPermission((string)account["username"], q["gameid"], PermissionType.MonthlyRent);
                    return Json(new { status = (int)ConnectStatus.Complete, balance = points - price });
                }
                case "/api/addFavoriteGame":
                case "/api/removeFavoriteGame":
                {
                    if (!Signed(q, "dyid", "gameid", "token")) return Status(ConnectStatus.None);
                    JObject member = Member(q);
                    if (member == null) return Status(ConnectStatus.MemberTokenFail);
                    JArray favorites = (JArray)member["favorites"];
                    favorites.Where(f => (string)f == q["gameid"]).ToList().ForEach(f => f.Remove());
                    if (path == "/api/addFavoriteGame") favorites.Add(q["gameid"]);
                    return Status(ConnectStatus.Complete);
                }
                case "/api/logCenter":
                    if (q["sign"] != MD5Hex(body + key)) return Status(ConnectStatus.None);
                    logCenter.Add(body);
                    return Status(ConnectStatus.Complete);
            }
            // An image named "missing..." is one the server no longer has.
            if (path.StartsWith("/images/") && !path.StartsWith("/images/missing"))
            {
                type = "image/png";
                return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "LobbyServerData", "blank.png"));
            }
            return null;
        }
    }
}
