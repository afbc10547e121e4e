using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using CmlLib.Core.Version;
using CmlLib.Core.Auth;
using CmlLib.Core;
using CmlLib.Core.Downloader;
using QLauncher.Support;
using QLauncher.Core.ResultTypes;
using QLauncher.Core.Initialize;

namespace QLauncher.Core.Minecraft
{
    /// <summary>
    /// This class is in charge of listing, authenticating and starting the Minecraft versions.
    /// </summary>
    public static class Minecraft
    {
        /// <summary>
        /// Fills the minecraft version viewer
        /// </summary>
        /// <param name="showVersion"> The showed version set by the user </param>
        /// <returns> A <see cref="MinecraftVersionResult"/> with the versions list and, if needed, the latest release version </returns>
        public static MinecraftVersionResult FillMinecraftVersions(string showVersion)
        {
            int inst = 0, notInst = 0;

            // Releases plus anything installed locally, so installed snapshots or custom versions
            // still appear.
            var metaData = Database.Launcher.GetAllVersions().Where(w => w.MType == MVersionType.Release || w.IsLocalVersion);
            var result = new MinecraftVersionResult();
            IList<string> versiondata = new List<string>();
            var found = false;

            // The list is always new, so this always adds a blank first entry for "nothing
            // selected".
            if (!versiondata.Any())
            {
                versiondata.Add(string.Empty);
            }

            foreach (var v in metaData)
            {
                if (showVersion != null && v.Name == showVersion)
                {
                    found = true;
                }
                if (v.IsLocalVersion)
                {
                    // A header goes in before the first item of each group; the grouping is only
                    // clean if installed versions come first in the source order.
                    if (inst == 0)
                    { 
                        versiondata.Add("Installed");
                    }

                    inst++;
                    versiondata.Add(v.Name);
                } 
                else
                {
                    if (notInst == 0)
                    { 
                        // The separator and the "Not Installed" header are added once, before the
                        // first downloadable version.
                        versiondata.Add("-------------");
                        versiondata.Add("Not Installed");
                    }

                    notInst++;
                    versiondata.Add(v.Name);
                }
            }

            result.VersionsData = versiondata;

            // Falls back to the latest release when nothing was asked for or the asked version is
            // not listed.
            if (showVersion == null || !found)
            {
                result.LatestReleaseVersion = SetLastVersion();
            }

            return result;
        }

        /// <summary>
        /// This method sets the latest minecraft version and returns the version
        /// </summary>
        /// <returns> A <see langword="string"/> with the latest version </returns>
        public static string? SetLastVersion()
        {
            // Null when the launcher has no version list loaded yet.
            return Database.Launcher.Versions?.LatestReleaseVersion?.Name;
        }
            
        /// <summary>
        /// This method authenthicate the username and create a offline session
        /// </summary>
        /// <param name="username">The string username for the authentication</param>
        /// <returns>A MSession to access to the minecraft proccess</returns>
        public static MSession? OfflineAuthentication(string username)
        {
            return MSession.GetOfflineSession(username);
        }

        /// <summary>
        /// This method check all the Minecraft versions and put a system key to it
        /// </summary>
        /// <returns> returns a <see langword="Dictionary"/> with the Minecraft versions and the system key</returns>
        public static Dictionary<MVersionMetadata, int> CheckMinecarftVersions()
        {
            // Keys start at 1, so 0 from FirstOrDefault means the name was not found.
            int NumKeySystem = 0; 
            Dictionary<MVersionMetadata, int> MinecraftOfficialVersions = new Dictionary<MVersionMetadata, int>();
            foreach (var ver in Database.Launcher.GetAllVersions().Where(w => w.MType == MVersionType.Release).ToList())
            {
                NumKeySystem++;
                // Each key is the version's position in the release list, 1 being the first
                // release returned.
                MinecraftOfficialVersions.Add(ver, NumKeySystem);
            }
            return MinecraftOfficialVersions;
         }

        /// <summary>
        /// This method check all the Minecraft versions(can be filtered with the boolean parameter) and put a system key to it
        /// </summary>
        /// <returns> returns a <see langword="Dictionary"/> with the Minecraft versions and the system key</returns>
        public static Dictionary<MVersionMetadata, int> CheckMinecarftVersions(bool LocalVersion)
        {
            int NumKeySystem = 0;
            Dictionary<MVersionMetadata, int> MinecraftOfficialVersions = new Dictionary<MVersionMetadata, int>();
            IList<MVersionMetadata> mVersionDataList= new List<MVersionMetadata>();

            if (LocalVersion)
            {
                // Ordering by MType groups releases and local versions before numbering.
                mVersionDataList = Database.Launcher.GetAllVersions().Where(w => w.MType == MVersionType.Release || w.IsLocalVersion).OrderBy(ob => ob.MType).ToList();
            }
            else
            {
                mVersionDataList = Database.Launcher.GetAllVersions().Where(w => w.MType == MVersionType.Release).ToList();
            }
            
            foreach (var ver in mVersionDataList)
            {
                NumKeySystem++;
                MinecraftOfficialVersions.Add(ver, NumKeySystem);
            }
            return MinecraftOfficialVersions;
        }

        /// <summary>
        /// This method starts Minecraft with the given session and version and stores the result in the database
        /// </summary>
        /// <param name="session">The minecraft session</param>
        /// <param name="MinecraftVersion"> The version to run </param>
        /// <returns> returns a <see cref="Task"/> that completes when the process is created or an error is stored</returns>
        public async static Task StartMinecraft(MSession? session, string MinecraftVersion)
        {
            StartMinecraftResult Result = new();
            // Half the installed RAM in GB, e.g. 16 gives 8, which becomes 8192 MB below.
            int RAM = (int)Startup.CheckRam() / 2;
            Database.MinecraftMaxRam = RAM;
            int maxramSystem = RAM * 1024;
            MLaunchOption mLaunchOption = new ();
            // Only releases are numbered here, so a local non-release version gets 0.
            var minecraftVersions = CheckMinecarftVersions();

            //This is the available account part
            if (session == null)
            {
                Result.SessionError = "No user logged";
            }

            //This is the available version part
            else if (MinecraftVersion == string.Empty)
            {
                Result.MinecraftVersionError = "No valid minecraft version selected";
            }

            // This is where it will start
            if (Result.SessionError == null || Result.SessionError == string.Empty)
            {
                //This is where the launch options are set
                if(Result.MinecraftVersionError == null || Result.MinecraftVersionError == string.Empty)
                {

                    //This part check if the selected version is lower than the MinMinecraftVersion(If it is less than the min version will be exception)
                    int SelectedVersionNum = minecraftVersions.FirstOrDefault(f => f.Key.Name == MinecraftVersion).Value;
                    // A smaller number means earlier in the release list; a name that is not
                    // found, on either side, gives 0.
                    int MinVersionNum = minecraftVersions.FirstOrDefault(f => f.Key.Name == Database.MinMinecraftVersion).Value;
                    // Fullscreen and server options are applied only on this side of the
                    // comparison; the other side gets RAM, session and path only.
                    if (SelectedVersionNum <= MinVersionNum)
                    {
                        // The first branch takes every launch without a server, and one with no
                        // options object stored, which then runs without fullscreen.
                        if (Database.MinecraftOptionsResult is null or {ServerIp: ""})
                        {
                            // If half the RAM is below MinInstalledRam GB (2 GB = 2048 MB), the
                            // maximum becomes 1 and MaxRamException is set to 1.
                            mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                            mLaunchOption.Session = session;
                            mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                            // MinInstalledRam is in GB, e.g. 2 gives 2048 MB.
                            mLaunchOption.MinimumRamMb = (int)Database.MinInstalledRam * 1024;
                            mLaunchOption.FullScreen = Database.MinecraftOptionsResult?.Fullscreen == true;
                        }
                        else if (Database.MinecraftOptionsResult is {Fullscreen: false} &&
                                 Database.MinecraftOptionsResult.ServerIp != string.Empty &&
                                 Database.MinecraftOptionsResult.ServerPort == string.Empty)
                        {
                            mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                            mLaunchOption.Session = session;
                            mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                            mLaunchOption.MinimumRamMb = (int)Database.MinInstalledRam * 1024;
                            mLaunchOption.ServerIp = Database.MinecraftOptionsResult.ServerIp;
                        }
                        else if (Database.MinecraftOptionsResult is {Fullscreen: true} &&
                                 Database.MinecraftOptionsResult.ServerIp != string.Empty &&
                                 Database.MinecraftOptionsResult.ServerPort == string.Empty)
                        {
                            mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                            mLaunchOption.Session = session;
                            mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                            mLaunchOption.MinimumRamMb = (int)Database.MinInstalledRam * 1024;
                            mLaunchOption.FullScreen = Database.MinecraftOptionsResult.Fullscreen;
                            mLaunchOption.ServerIp = Database.MinecraftOptionsResult.ServerIp;
                        }
                        else if (Database.MinecraftOptionsResult is {Fullscreen: false} &&
                                 Database.MinecraftOptionsResult.ServerIp != string.Empty &&
                                 Database.MinecraftOptionsResult.ServerPort != string.Empty)
                        {
                            mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                            mLaunchOption.Session = session;
                            mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                            mLaunchOption.MinimumRamMb = (int)Database.MinInstalledRam * 1024;
                            mLaunchOption.ServerIp = Database.MinecraftOptionsResult.ServerIp;
                            // int.Parse throws on a port that is not numeric, and the exception
                            // leaves this method before any result is stored.
                            mLaunchOption.ServerPort = int.Parse(Database.MinecraftOptionsResult.ServerPort);
                        }
                        else if (Database.MinecraftOptionsResult is {Fullscreen: true} &&
                                 Database.MinecraftOptionsResult.ServerIp != string.Empty &&
                                 Database.MinecraftOptionsResult.ServerPort != string.Empty)
                        {
                            mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                            mLaunchOption.Session = session;
                            mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                            mLaunchOption.MinimumRamMb = (int)Database.MinInstalledRam * 1024;
                            mLaunchOption.FullScreen = Database.MinecraftOptionsResult.Fullscreen;
                            mLaunchOption.ServerIp = Database.MinecraftOptionsResult.ServerIp;
                            mLaunchOption.ServerPort = int.Parse(Database.MinecraftOptionsResult.ServerPort);
                        }
                    }
                    else
                    {
                        mLaunchOption.MaximumRamMb = maxramSystem < (int)Database.MinInstalledRam * 1024 ? Result.MaxRamException = 1 : maxramSystem;
                        mLaunchOption.Session = session;
                        mLaunchOption.Path = new MinecraftPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher");
                    }

                    // A new parallel downloader is set before each launch, so missing game files
                    // are fetched before the process is created.
                    Database.Launcher.FileDownloader = new AsyncParallelDownloader();
                    // The process is created but not started; the caller has to start it.
                    Result.Process = await Database.Launcher.CreateProcessAsync(MinecraftVersion, mLaunchOption);
                    Database.StartMinecraftResult = Result;
                }
                else
                {
                    Database.StartMinecraftResult = Result;
                }
            }
            //This is where the error result is stored
            else
            {
                Database.StartMinecraftResult = Result;
            }
        }
    }
}
