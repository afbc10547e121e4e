// Stand-in for CmlLib.Core's CMLauncher: only the members that QLauncher.Core calls. It reads the
// version manifest at VERSION_MANIFEST_URL and starts the game with the java on PATH.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CmlLib.Core.Auth;
using CmlLib.Core.Downloader;
using CmlLib.Core.Version;

namespace CmlLib.Core
{
    /// <summary>
    /// Lists the versions of a game folder and of the manifest, and creates the game's process.
    /// </summary>
    public class CMLauncher
    {
        private Uri manifestUrl = new("https://piston-meta.mojang.com/mc/game/version_manifest_v2.json");

        public CMLauncher(MinecraftPath path)
        {
            MinecraftPath = path;
        }

        private MinecraftPath MinecraftPath { get; }

        /// <summary>
        /// The list that GetAllVersions read last.
        /// </summary>
        public MVersionCollection? Versions { get; private set; }

        public AsyncParallelDownloader FileDownloader { get; set; } = new();

        /// <summary>
        /// The installed versions, then the manifest's in its order; one that is both appears once, as installed.
        /// </summary>
        public MVersionCollection GetAllVersions()
        {
            manifestUrl = new Uri(Environment.GetEnvironmentVariable("VERSION_MANIFEST_URL") ?? manifestUrl.ToString());
            var versions = new List<MVersionMetadata>();
            var folder = Path.Combine(MinecraftPath.BasePath, "versions");
            foreach (var dir in Directory.Exists(folder) ? Directory.GetDirectories(folder).Order() : Enumerable.Empty<string>())
            {
                var name = Path.GetFileName(dir);
                var json = Path.Combine(dir, name + ".json");
                if (File.Exists(json))
                {
                    var type = JsonNode.Parse(File.ReadAllText(json))?["type"]?.GetValue<string>();
                    versions.Add(new MVersionMetadata(name, MVersionMetadata.ParseType(type), true, null));
                }
            }

            var manifest = JsonNode.Parse(AsyncParallelDownloader.Http.GetStringAsync(manifestUrl).GetAwaiter().GetResult())!;
            foreach (var v in manifest["versions"]!.AsArray())
            {
                var name = v!["id"]!.GetValue<string>();
                if (versions.All(w => w.Name != name))
                {
                    versions.Add(new MVersionMetadata(name, MVersionMetadata.ParseType(v["type"]?.GetValue<string>()), false, Resolve(v["url"])));
                }
            }

            Versions = new MVersionCollection(versions, manifest["latest"]?["release"]?.GetValue<string>());
            return Versions;
        }

        /// <summary>
        /// Installs what the version lacks and returns its process, not started; an unknown name throws.
        /// </summary>
        public async Task<Process> CreateProcessAsync(string versionName, MLaunchOption option)
        {
            var version = (Versions ?? GetAllVersions()).GetVersion(versionName);
            var path = option.Path ?? MinecraftPath;
            var session = option.Session ?? MSession.GetOfflineSession("Player");
            var folder = Path.Combine(path.BasePath, "versions", versionName);
            var jsonFile = Path.Combine(folder, versionName + ".json");
            if (!File.Exists(jsonFile))
            {
                Directory.CreateDirectory(folder);
                await File.WriteAllTextAsync(jsonFile, await AsyncParallelDownloader.Http.GetStringAsync(version.Url));
            }

            var json = JsonNode.Parse(await File.ReadAllTextAsync(jsonFile))!;
            var files = new List<(string Url, string Path)>();
            var classPath = new List<string>();
            foreach (var artifact in json["libraries"]?.AsArray().Select(l => l?["downloads"]?["artifact"]) ?? [])
            {
                if (artifact != null)
                {
                    classPath.Add(Path.Combine(path.BasePath, "libraries", artifact["path"]!.GetValue<string>()));
                    files.Add((Resolve(artifact["url"]), classPath[^1]));
                }
            }

            classPath.Add(Path.Combine(folder, versionName + ".jar"));
            files.Add((Resolve(json["downloads"]?["client"]?["url"]), classPath[^1]));
            // Only library artifacts and the client jar are fetched here, whereas CmlLib also
            // downloads the version's assets and applies library rules and natives.
            await FileDownloader.DownloadFiles(files.Where(f => !File.Exists(f.Path)));

            // This stub always runs java from PATH, whereas CmlLib uses the option's JavaPath or a
            // Java runtime it installs itself.
            var start = new ProcessStartInfo("java") { WorkingDirectory = path.BasePath };
            if (option.MaximumRamMb > 0)
            {
                start.ArgumentList.Add($"-Xmx{option.MaximumRamMb}m");
            }
            if (option.MinimumRamMb > 0)
            {
                start.ArgumentList.Add($"-Xms{option.MinimumRamMb}m");
            }
            // These fixed game arguments stand in for the ones CmlLib builds from the version
            // JSON, which include asset folders and JVM options.
            foreach (var arg in new[] { "-cp", string.Join(Path.PathSeparator, classPath), json["mainClass"]!.GetValue<string>(),
                "--username", session.Username!, "--version", versionName, "--gameDir", path.BasePath,
                "--uuid", session.UUID!, "--accessToken", session.AccessToken! })
            {
                start.ArgumentList.Add(arg);
            }
            if (option.FullScreen)
            {
                start.ArgumentList.Add("--fullscreen");
            }
            if (!string.IsNullOrEmpty(option.ServerIp))
            {
                start.ArgumentList.Add("--server");
                start.ArgumentList.Add(option.ServerIp);
            }
            if (option.ServerPort > 0)
            {
                start.ArgumentList.Add("--port");
                start.ArgumentList.Add(option.ServerPort.ToString());
            }
            return new Process { StartInfo = start };
        }

        private string Resolve(JsonNode? url) => new Uri(manifestUrl, url!.GetValue<string>()).ToString();
    }
}
