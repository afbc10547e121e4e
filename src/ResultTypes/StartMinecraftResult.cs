using System.Diagnostics;

namespace QLauncher.Core.ResultTypes
{
    /// <summary>
    /// Outcome of one StartMinecraft call, stored in Database.StartMinecraftResult.
    /// </summary>
    public class StartMinecraftResult
    {
        /// <summary>
        /// Process to make a Mine proccess
        /// </summary>
        public Process? Process { get; set; }
        
        /// <summary>
        /// MaxRamException handler so when the maxRam is being exceeded goes to this.
        /// </summary>
        public int MaxRamException;

        /// <summary>
        /// SessionError holds the error message when no session is available.
        /// </summary>
        public string? SessionError { get; set; }
        
        /// <summary>
        /// MinecraftVersionError holds the error message when no valid version is selected.
        /// </summary>
        public string? MinecraftVersionError { get; set; }
    }
}
