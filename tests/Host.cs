using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// The game as the README starts it: the server stand-in on a free loopback port, then the example host fed commands.
public sealed class Server : IDisposable
{
    readonly Process process;
    public readonly string Url;

    /// <summary>
    /// Options follow the port on the server's command line.
    /// </summary>
    public Server(params string[] options)
    {
        int port = Host.FreePort();
        Url = "http://127.0.0.1:" + port + "/";
        var info = Host.Dotnet("stubs/GameServer", "GameServer.dll");
        info.ArgumentList.Add(port.ToString());
        foreach (var o in options) info.ArgumentList.Add(o);
        process = Process.Start(info);
        // Waits for the first line, so no request is sent before the server listens.
        process.StandardOutput.ReadLine(); // listening on ...
        // The rest is drained in the background so a full pipe can't block the server.
        process.StandardOutput.ReadToEndAsync();
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

// A server that answers every request as a success, with a value the game can't read (a user id alone: no number, no other keys).
public sealed class MalformedServer : IDisposable
{
    readonly HttpListener http;
    public readonly string Url;

    public MalformedServer()
    {
        http = Host.Serve(ctx =>
        {
            // The reply key is the mode uppercased plus "_KEY_". For example, "getDiaCount" gives
            // "GETDIACOUNT_KEY_".
            string key = L3_Blowfish.GetDornetroBlowfishDecodedText(ctx.Request.QueryString["a"], "MODE_KEY").ToUpperInvariant() + "_KEY_";
            string answer = "{\"APIReturn\":\"Success\",\"maintenanceFlag\":\"0\",\"needUpdateVersionAndroid\":\"0\",\"value\":\"{\\\"userId\\\":\\\"1\\\"}\"}";
            // Encoded first with the key plus "3", then with the key plus "4"; the two layers come
            // off in reverse order.
            answer = L3_Blowfish.GetDornetroBlowfishEncodedText(L3_Blowfish.GetDornetroBlowfishEncodedText(answer, key + 3), key + 4);
            ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes("xx" + answer));
        }, out Url);
    }

    public void Dispose()
    {
        http.Stop();
    }
}

/// <summary>
/// Paths, ports, servers and processes shared by both test classes.
/// </summary>
public static class Host
{
    /// <summary>
    /// BaseDirectory is tests/bin/&lt;configuration&gt;/net10.0/, and four levels up is the repo
    /// root.
    /// </summary>
    public static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    // A loopback port where nothing listens now.
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // An HTTP server on a free loopback port that answers each request with answer, until it is stopped.
    public static HttpListener Serve(Action<HttpListenerContext> answer, out string url)
    {
        // HttpListener prefixes must end with "/", which this URL does.
        url = "http://127.0.0.1:" + FreePort() + "/";
        var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request comes. Stop makes it throw, which ends the
                    // loop.
                    var ctx = http.GetContext();
                    answer(ctx);
                    // Each response is closed before the next request is taken.
                    ctx.Response.Close();
                }
            }
            catch (Exception) { } // 止めた
        });
        return http;
    }

    /// <summary>
    /// Runs a built project's dll, taking the configuration name from the tests' own bin folder, so
    /// Debug tests run Debug builds.
    /// </summary>
    public static ProcessStartInfo Dotnet(string project, string dll)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(Repo, project, "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", dll));
        return info;
    }

    public static string NewData()
    {
        // The "N" format gives 32 hex digits without hyphens, a new folder every call.
        var dir = Path.Combine(Path.GetTempPath(), "sevenjewel-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Runs the example host with these commands (one a line) and returns all it printed.
    public static string Play(string serverUrl, string data, string commands, bool debug = false)
    {
        var info = Dotnet("example", "Example.dll");
        if (debug) info.ArgumentList.Add("--debug");
        info.Environment["API_SERVER_URL"] = serverUrl;
        info.Environment["PERSISTENT_DATA_PATH"] = data;
        using (var process = Process.Start(info))
        {
            // Reading starts before the commands are written, so a full output pipe can't block
            // the host.
            var output = process.StandardOutput.ReadToEndAsync();
            // Tests separate commands with "; ". Each becomes a line, and the final newline ends
            // the last one.
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            // Closing input tells the host there are no more commands.
            process.StandardInput.Close();
            // 120000 ms is two minutes; a host still running then is killed.
            if (!process.WaitForExit(120000)) process.Kill();
            return output.Result;
        }
    }
}
