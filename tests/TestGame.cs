/*
 * Shared test setup, run once before any test by the module initializer. It points XDG_CONFIG_HOME
 * at a new temporary folder, so the game folder becomes .QLauncher inside it. It serves a small
 * manifest over HTTP on loopback and sets VERSION_MANIFEST_URL, which CMLauncher reads. Reset
 * rebuilds the folder and clears Database's session, options and result.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using QLauncher.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QLauncher.Core.Tests
{
    /// <summary>
    /// Serves a small version manifest on 127.0.0.1 and keeps the game folder (ApplicationData) in a temporary folder.
    /// </summary>
    public static class TestGame
    {
        private const string Manifest = """
            {"latest": {"release": "1.20.1"}, "versions": [
                {"id": "23w31a", "type": "snapshot", "url": "v/23w31a.json"},
                {"id": "1.20.1", "type": "release", "url": "v/1.20.1.json"},
                {"id": "1.6.1", "type": "release", "url": "v/1.6.1.json"},
                {"id": "1.5.2", "type": "release", "url": "v/1.5.2.json"}]}
            """;

        public static string Folder { get; private set; } = string.Empty;

        /// <summary>
        /// Runs before any test, so Database's launcher takes the temporary folder.
        /// </summary>
        [ModuleInitializer]
        internal static void Start()
        {
            var config = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Folder = Path.Combine(config, ".QLauncher");

            // Binding to port 0 lets the system pick a free port. The probe is stopped before
            // HttpListener binds the same port, so another process could take the port in that
            // gap.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Environment.SetEnvironmentVariable("VERSION_MANIFEST_URL", url + "manifest.json");
            // The serving task is discarded and runs for the whole test run, since its loop never
            // ends.
            _ = Serve(listener);
        }

        /// <summary>
        /// A game folder with one installed version, fabric, of type custom; no session or options.
        /// </summary>
        public static void Reset()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            Directory.CreateDirectory(Path.Combine(Folder, "versions", "fabric"));
            // Writing both the JSON and the jar makes fabric count as installed with a type of
            // custom, and no download is needed for it.
            File.WriteAllText(Path.Combine(Folder, "versions", "fabric", "fabric.json"), VersionJson("custom"));
            File.WriteAllText(Path.Combine(Folder, "versions", "fabric", "fabric.jar"), "jar");
            Database.session = null;
            Database.MinecraftOptionsResult = null;
            Database.StartMinecraftResult = null;
        }

        /// <summary>
        /// Every version shares this JSON. Its libraries list is empty, so a launch downloads only
        /// the client jar, whose relative URL resolves to /client.jar.
        /// </summary>
        private static string VersionJson(string type) =>
            $$$"""{"type": "{{{type}}}", "mainClass": "net.minecraft.client.main.Main", "downloads": {"client": {"url": "client.jar"}}, "libraries": []}""";

        private static async System.Threading.Tasks.Task Serve(HttpListener listener)
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var path = context.Request.Url!.AbsolutePath;
                // Any other path gets a 404 with an empty body.
                var body = path == "/manifest.json" ? Manifest : path.StartsWith("/v/") ? VersionJson("release") : path == "/client.jar" ? "jar" : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body ?? string.Empty));
                context.Response.Close();
            }
        }
    }
}
