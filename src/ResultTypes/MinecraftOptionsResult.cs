/*
 * Holds the server address, port and fullscreen choice that StartMinecraft reads when launching.
 */
namespace QLauncher.Core.ResultTypes
{
    public class MinecraftOptionsResult
    {
        
        public string ServerIp { get; set; } = string.Empty;

        public string ServerPort { get; set; } = string.Empty;

        public bool Fullscreen { get; set; }
    }
}
