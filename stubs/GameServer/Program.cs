// Stand-in for the game's server: answers what API.APIRequest asks
// (GET <serverURL>api.html?a=<mode>&b=<value>) on loopback. Users are kept in memory only.
// usage: GameServer PORT | --port PORT  [--maintenance TEXT] [--need-version V]
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

int port = 0;
string maintenance = null;
string needVersion = "0";
for (int i = 0; i < args.Length; i++)
{
    string next = i + 1 < args.Length ? args[i + 1] : null;
    if (args[i] == "--port" && next != null) { port = int.Parse(next); i++; }
    else if (args[i] == "--maintenance" && next != null) { maintenance = next; i++; }
    else if (args[i] == "--need-version" && next != null) { needVersion = next; i++; }
    else if (!int.TryParse(args[i], out port)) port = 0;
}
if (port <= 0)
{
    Console.Error.WriteLine("usage: GameServer PORT | --port PORT  [--maintenance TEXT] [--need-version V]");
    return 2;
}

// API.keySetting にあるモード (キーは "MODE大文字_KEY_n")
var modes = new HashSet<string> { "ping", "serverTime", "getUserData", "getDiaCount", "payAndroid", "payIOS", "errorLog" };
var userByKey = new Dictionary<string, User>();
var userById = new Dictionary<string, User>();
var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
const string randomString = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";

var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("listening on http://127.0.0.1:" + port + "/");

while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    int status = 200;
    string body;
    try
    {
        body = Handle(ctx.Request, out status);
    }
    catch (Exception e)
    {
        status = 400;
        body = "bad request: " + e.Message;
    }
    byte[] bytes = Encoding.UTF8.GetBytes(body);
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = "text/plain; charset=utf-8";
    ctx.Response.ContentLength64 = bytes.Length;
    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
    ctx.Response.Close();
}

string Handle(HttpListenerRequest req, out int status)
{
    status = 404;
    if (!req.Url.AbsolutePath.EndsWith("/api.html")) return "not found";

    string mode = L3_Blowfish.GetDornetroBlowfishDecodedText(req.QueryString["a"] ?? "", "MODE_KEY");
    if (!modes.Contains(mode))
    {
        Console.WriteLine("refused unknown mode '" + mode + "'");
        return "unknown mode";
    }

    // b: ランダム2文字 + key1→key2 で暗号化した {"APIConnection":"Success","value":"..."}
    string b = req.QueryString["b"] ?? "";
    string sent = Decode(Decode(b.Substring(2), Key(mode, 2)), Key(mode, 1));
    string value = JsonDocument.Parse(sent).RootElement.GetProperty("value").GetString() ?? "";
    Dictionary<string, string> fields = new Dictionary<string, string>();
    try { if (value != "") fields = JsonSerializer.Deserialize<Dictionary<string, string>>(value); }
    catch (JsonException) { }

    bool ok = true;
    string answerValue = "";
    User user = null;
    if (fields.TryGetValue("userId", out string id)) userById.TryGetValue(id, out user);

    if (mode == "serverTime")
    {
        answerValue = Now();
    }
    else if (mode == "getUserData")
    {
        string key = fields.GetValueOrDefault("uniqueKey", "");
        ok = key != "";
        if (ok && !userByKey.TryGetValue(key, out user))
        {
            user = new User { Id = (userById.Count + 1).ToString() };
            userByKey[key] = user;
            userById[user.Id] = user;
        }
        if (ok)
        {
            user.Calls++;
            answerValue = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["userId"] = user.Id, ["apiCallCount"] = user.Calls.ToString(),
                ["gentlemanStoneCount"] = user.Stones.ToString(), ["serverTime"] = Now(),
            }, json);
        }
    }
    else if (mode == "getDiaCount")
    {
        ok = user != null;
        if (ok)
        {
            user.Calls++;
            answerValue = JsonSerializer.Serialize(new Dictionary<string, string> { ["stoneCount"] = user.Stones.ToString() }, json);
        }
    }
    else if (mode == "payAndroid" || mode == "payIOS")
    {
        // 購入の確認はしない：石はここでは買えない
        ok = false;
    }
    else if (user != null)
    {
        user.Calls++;
    }

    Console.WriteLine(mode + " user=" + (user?.Id ?? "-") + (mode == "errorLog" ? " " + value : "") + (ok ? "" : " refused"));

    var answer = new Dictionary<string, string>
    {
        ["APIReturn"] = ok ? "Success" : "Refused",
        ["maintenanceFlag"] = maintenance == null ? "0" : "1",
        ["maintenanceBody"] = maintenance ?? "",
        ["needUpdateVersionAndroid"] = needVersion,
        ["needUpdateVersionIOS"] = needVersion,
        ["value"] = answerValue,
    };
    // 答え: ランダム2文字 + key3→key4 で暗号化
    status = 200;
    return Rand() + Rand() + Encode(Encode(JsonSerializer.Serialize(answer, json), Key(mode, 3)), Key(mode, 4));
}

string Key(string mode, int n) => mode.ToUpperInvariant() + "_KEY_" + n;
string Encode(string text, string key) => L3_Blowfish.GetDornetroBlowfishEncodedText(text, key);
string Decode(string text, string key) => L3_Blowfish.GetDornetroBlowfishDecodedText(text, key);
string Rand() => randomString[Random.Shared.Next(randomString.Length)].ToString();
string Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();

class User { public string Id; public int Calls; public int Stones; }
