// Stand-in for CmlLib.Core's AsyncParallelDownloader: downloads over HTTP, all files at once.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CmlLib.Core.Downloader
{
    /// <summary>
    /// Downloads a set of files at once, making their folders.
    /// </summary>
    public class AsyncParallelDownloader
    {
        internal static readonly HttpClient Http = new();

        /// <summary>
        /// Fetches each url into its path.
        /// </summary>
        internal Task DownloadFiles(IEnumerable<(string Url, string Path)> files)
        {
            return Task.WhenAll(files.Select(async file =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file.Path)!);
                await File.WriteAllBytesAsync(file.Path, await Http.GetByteArrayAsync(file.Url));
            }));
        }
    }
}
