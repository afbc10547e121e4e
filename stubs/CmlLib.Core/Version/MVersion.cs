// Stand-in for CmlLib.Core's version list types: only the members that QLauncher.Core calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CmlLib.Core.Version
{
    /// <summary>
    /// The JSON "type" of a version; Release comes first, so ordering by it puts releases first.
    /// </summary>
    public enum MVersionType
    {
        Release,
        Snapshot,
        OldBeta,
        OldAlpha,
        Custom
    }

    /// <summary>
    /// One version of the list, installed or listed by the manifest.
    /// </summary>
    public class MVersionMetadata
    {
        public MVersionMetadata(string name, MVersionType type, bool isLocalVersion, string? url)
        {
            Name = name;
            MType = type;
            IsLocalVersion = isLocalVersion;
            Url = url;
        }

        public string Name { get; }

        public MVersionType MType { get; }

        public bool IsLocalVersion { get; }

        /// <summary>
        /// Where the manifest says the version's JSON is; null for a version that is only installed.
        /// </summary>
        internal string? Url { get; }

        /// <summary>
        /// Reads a JSON "type".
        /// </summary>
        internal static MVersionType ParseType(string? type) => type switch
        {
            "release" => MVersionType.Release,
            "snapshot" => MVersionType.Snapshot,
            "old_beta" => MVersionType.OldBeta,
            "old_alpha" => MVersionType.OldAlpha,
            _ => MVersionType.Custom
        };
    }

    /// <summary>
    /// The versions in order: installed ones first, then the manifest's.
    /// </summary>
    public class MVersionCollection : IEnumerable<MVersionMetadata>
    {
        private readonly IList<MVersionMetadata> versions;

        public MVersionCollection(IList<MVersionMetadata> versions, string? latestRelease)
        {
            this.versions = versions;
            LatestReleaseVersion = versions.FirstOrDefault(v => v.Name == latestRelease);
        }

        public MVersionMetadata? LatestReleaseVersion { get; }

        /// <summary>
        /// The version of that name; an unknown name throws.
        /// </summary>
        internal MVersionMetadata GetVersion(string name) =>
            versions.FirstOrDefault(v => v.Name == name) ?? throw new KeyNotFoundException("Unknown version: " + name);

        public IEnumerator<MVersionMetadata> GetEnumerator() => versions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
