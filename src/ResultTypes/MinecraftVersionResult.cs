/*
 * Carries the version list FillMinecraftVersions builds and, when needed, the latest release name.
 */
using System.Collections.Generic;


namespace QLauncher.Core.ResultTypes
{
    public class MinecraftVersionResult
    {
        public IList<string>? VersionsData { get; set; }
        
        public string? LatestReleaseVersion { get; set; }
    }
}
