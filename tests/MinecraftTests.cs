/*
 * Tests of the static QLauncher.Core.Minecraft.Minecraft methods against TestGame's local
 * manifest, which lists the snapshot 23w31a and the releases 1.20.1, 1.6.1 and 1.5.2. The
 * constructor calls TestGame.Reset, so every test starts with only fabric installed and an empty
 * Database. Launch results are read back from Database.StartMinecraftResult rather than from
 * return values.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QLauncher.Core.Initialize;
using QLauncher.Core.ResultTypes;
using Xunit;
using Launcher = QLauncher.Core.Minecraft.Minecraft;

namespace QLauncher.Core.Tests
{
    /// <summary>
    /// The version list, the offline login and the launch, against the manifest that TestGame serves.
    /// </summary>
    public class MinecraftTests
    {
        public MinecraftTests()
        {
            TestGame.Reset();
        }

        [Fact]
        public void FillMinecraftVersionsListsInstalledThenNotInstalledReleases()
        {
            var result = Launcher.FillMinecraftVersions("1.6.1");

            // The expected layout is a blank entry, the Installed heading, the installed names, a
            // separator line, the Not Installed heading, and then the manifest's releases in
            // manifest order; the snapshot is never listed.
            Assert.Equal(new[] { "", "Installed", "fabric", "-------------", "Not Installed", "1.20.1", "1.6.1", "1.5.2" }, result.VersionsData);
            // Asking for 1.6.1, which the manifest lists, leaves LatestReleaseVersion null, while
            // 9.9, which it lacks, yields the manifest's latest release, 1.20.1.
            Assert.Null(result.LatestReleaseVersion);
            Assert.Equal("1.20.1", Launcher.FillMinecraftVersions("9.9").LatestReleaseVersion);
        }

        [Fact]
        public void CheckMinecarftVersionsNumbersReleasesFromOne()
        {
            // Releases are numbered from 1 in manifest order. Passing true appends the installed
            // custom version fabric as 4, and the snapshot never appears.
            Assert.Equal(new[] { "1.20.1=1", "1.6.1=2", "1.5.2=3" }, Launcher.CheckMinecarftVersions().Select(p => $"{p.Key.Name}={p.Value}"));
            Assert.Equal(new[] { "1.20.1=1", "1.6.1=2", "1.5.2=3", "fabric=4" }, Launcher.CheckMinecarftVersions(true).Select(p => $"{p.Key.Name}={p.Value}"));
        }

        [Fact]
        public void OfflineAuthenticationGivesASessionWithTheUsername()
        {
            Assert.Equal("Steve", Launcher.OfflineAuthentication("Steve")!.Username);
        }

        [Fact]
        public async Task StartMinecraftWithoutSessionOrVersionStoresOnlyTheError()
        {
            // A null session must yield only SessionError, and an empty version name only
            // MinecraftVersionError; neither case creates a Process.
            await Launcher.StartMinecraft(null, "1.20.1");
            Assert.Equal("No user logged", Database.StartMinecraftResult!.SessionError);
            Assert.Null(Database.StartMinecraftResult.Process);

            await Launcher.StartMinecraft(Launcher.OfflineAuthentication("Steve"), string.Empty);
            Assert.Equal("No valid minecraft version selected", Database.StartMinecraftResult!.MinecraftVersionError);
            Assert.Null(Database.StartMinecraftResult.Process);
        }

        [Fact]
        public async Task StartMinecraftDownloadsTheVersionAndKeepsSessionRamAndFolder()
        {
            Database.MinecraftOptionsResult = new MinecraftOptionsResult();

            var args = await Start("1.20.1");

            // The client jar has to come from TestGame's server, because the reset folder holds
            // only fabric.
            Assert.True(File.Exists(Path.Combine(TestGame.Folder, "versions", "1.20.1", "1.20.1.jar")));
            // The expected maximum RAM is half the whole gigabytes, in MB. For example, CheckRam
            // 15.6 gives 15, then 15 / 2 = 7 by integer division, then 7168. The trailing space
            // stops a longer number from also matching.
            Assert.Contains($"-Xmx{(int)Startup.CheckRam() / 2 * 1024}m ", args);
            Assert.Contains($"--username Steve --version 1.20.1 --gameDir {TestGame.Folder} ", args);

            // With no options stored at all, the launch must still succeed with the same identity
            // arguments.
            Database.MinecraftOptionsResult = null;
            Assert.Contains($"--username Steve --version 1.20.1 --gameDir {TestGame.Folder} ", await Start("1.20.1"));
        }

        [Theory]
        [InlineData("1.20.1", true)]
        [InlineData("1.5.2", false)]
        public async Task StartMinecraftGivesFullscreenAndServerFromTheMinVersionOn(string version, bool applied)
        {
            Database.MinecraftOptionsResult = new MinecraftOptionsResult { Fullscreen = true, ServerIp = "localhost", ServerPort = "25565" };

            var args = await Start(version);

            Assert.Contains($"-Xmx{(int)Startup.CheckRam() / 2 * 1024}m ", args);
            Assert.Contains($"--username Steve --version {version} --gameDir {TestGame.Folder} ", args);
            // With these options, 1.20.1 must end with the fullscreen and server arguments, and
            // 1.5.2 must get none of them.
            Assert.Equal(applied, args.EndsWith(" --fullscreen --server localhost --port 25565"));
            Assert.Equal(applied, args.Contains("--server"));
        }

        /// <summary>
        /// The helper logs in as Steve, launches, and joins the unstarted process's arguments with
        /// spaces so the tests can search them as text.
        /// </summary>
        private static async Task<string> Start(string version)
        {
            await Launcher.StartMinecraft(Launcher.OfflineAuthentication("Steve"), version);
            return string.Join(' ', Database.StartMinecraftResult!.Process!.StartInfo.ArgumentList);
        }
    }
}
