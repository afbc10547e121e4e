using CmlLib.Core;
using CmlLib.Core.Auth;
using Microsoft.Win32;
using System;
using System.Management;
using QLauncher.Core.ResultTypes;

namespace QLauncher.Core
{
    /// <summary>
    /// This is represents the temporal local database whitin the launcher, despite there is no database is a multiplatform way of save data in temporal variables
    /// </summary>
    public static class Database
    {
        #region VARIABLES

        /// <summary>
        /// Results from the CheckJava method
        /// </summary>
        public static CheckJavaResult? JavaCheckResult { get; set; }

        /// <summary>
        /// A string of the username
        /// </summary>
        public static string Username { get; set; } = String.Empty;

        /// <summary>
        /// The ram installed in the pc
        /// </summary>
        public static ulong PcInstalledRam { get; set; }

        /// <summary>
        /// The min minecraft ram
        /// </summary>
        public static ulong MinInstalledRam { get; set; } = 2;

        /// <summary>
        /// The max minecraft ram
        /// </summary>
        public static int MinecraftMaxRam { get; set; }

        /// <summary>
        /// The minimum Minecraft version used to decide which launch options apply
        /// </summary>
        public static string MinMinecraftVersion { get; set; } = "1.6.1";
        
        /// <summary>
        /// Result of the last attempt to start Minecraft
        /// </summary>
        public static StartMinecraftResult? StartMinecraftResult { get; set; }

        /// <summary>
        /// Minecraft win session
        /// </summary>
        public static MSession? session { get; set; }
        
        /// <summary>
        /// Minecraft launcher options
        /// </summary>
        public static MinecraftOptionsResult? MinecraftOptionsResult { get; set; }

        /// <summary>
        /// The Minecraft launcher
        /// </summary>
        public static CMLauncher Launcher { get; set; } = new CMLauncher(
            new MinecraftPath(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/.QLauncher"
            )
        );

        #endregion
    }
}
