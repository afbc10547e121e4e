using System;
using System.Threading.Tasks;
using QLauncher.Core;
using QLauncher.Core.Initialize;
using QLauncher.Core.ResultTypes;
using QLauncher.Core.Minecraft;

namespace QLauncher.Example
{
    /// <summary>
    /// A launcher window's part on the console: example USERNAME VERSION [FULLSCREEN] [SERVER_IP] [PORT]
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            Console.WriteLine("Java folders: " + Startup.CheckJava());

            var versions = Minecraft.FillMinecraftVersions(args[1]);
            Console.WriteLine(string.Join(Environment.NewLine, versions.VersionsData!));

            Database.session = Minecraft.OfflineAuthentication(args[0]);
            // StartMinecraft reads these options from Database rather than from its parameters, so
            // they must be stored before that call.
            Database.MinecraftOptionsResult = new MinecraftOptionsResult
            {
                Fullscreen = args.Length > 2 && bool.Parse(args[2]),
                ServerIp = args.Length > 3 ? args[3] : string.Empty,
                ServerPort = args.Length > 4 ? args[4] : string.Empty
            };
            await Minecraft.StartMinecraft(Database.session, args[1]);

            var result = Database.StartMinecraftResult!;
            // A nonzero MaxRamException counts as a failure just like the two error strings.
            if (result.SessionError != null || result.MinecraftVersionError != null || result.MaxRamException != 0)
            {
                // The ?? chain prints the session error first, then the version error, and
                // otherwise the RAM code.
                Console.WriteLine(result.SessionError ?? result.MinecraftVersionError ?? "Not enough RAM: MaxRamException " + result.MaxRamException);
                return;
            }
            // StartMinecraft only builds the process, so it is started here and awaited so the
            // console stays open until the game exits.
            result.Process!.Start();
            await result.Process.WaitForExitAsync();
        }
    }
}
