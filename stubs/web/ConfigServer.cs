// Stand-in for the game's remote settings server: serves a config.json over HTTP on 127.0.0.1, at
// whatever path ends in config.json, as both of the scripts' config URLs name it.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public static class ConfigServer
{
    // Starts serving the file and gives the scheme and host to point the config URLs at.
    public static string Start(string file)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        Task.Run(async () =>
        {
            while (http.IsListening)
            {
                var context = await http.GetContextAsync();
                bool found = context.Request.Url.AbsolutePath.EndsWith("/config.json");
                byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
        return $"http://127.0.0.1:{port}";
    }
}
