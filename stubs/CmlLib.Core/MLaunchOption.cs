// Stand-in for CmlLib.Core's MLaunchOption: only the members that QLauncher.Core calls.
using CmlLib.Core.Auth;

namespace CmlLib.Core
{
    /// <summary>
    /// What a launch is started with; a value left unset adds nothing to the command line.
    /// </summary>
    public class MLaunchOption
    {
        public MinecraftPath? Path { get; set; }

        public MSession? Session { get; set; }

        public int MaximumRamMb { get; set; }

        public int MinimumRamMb { get; set; }

        public bool FullScreen { get; set; }

        public string? ServerIp { get; set; }

        public int ServerPort { get; set; }
    }
}
