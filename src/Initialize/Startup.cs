using System;
using System.Management;
using QLauncher.Core.ResultTypes;
using QLauncher.Support;

namespace QLauncher.Core.Initialize
{
    /// <summary>
    /// Static helpers run when the launcher starts, before any version can be launched.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// This method is in charge of Check the java and JDK folders and is used at the start
        /// </summary>
        public static CheckJavaResult CheckJava()
        {
            string? JREDir = Environment.GetEnvironmentVariable("JREDir");
            string? JDKDir = Environment.GetEnvironmentVariable("JDKDir");
            CheckJavaResult javatest, jdkTest;

            // Only a variable that is absent triggers the folder prompt; a variable that is set is
            // accepted without checking the folder.
            if (JREDir == null)
            {
                javatest = CheckJavaResult.JREDirNotValid;
                OpenFile.Initialize();
                JREDir = OpenFile.Execute("JRE");
                if (JREDir != null && JREDir != string.Empty)
                {
                    // Set only for this process, so the prompt comes back on the next launch
                    // unless the variable exists outside it.
                    Environment.SetEnvironmentVariable("JREDir", JREDir);
                    javatest = CheckJavaResult.Valid;
                }
            }
            else
            {
                javatest = CheckJavaResult.Valid;
            }

            if (JDKDir == null)
            {
                jdkTest = CheckJavaResult.JDKDirNotValid;
                OpenFile.Initialize();
                JDKDir = OpenFile.Execute("JDK");
                if (JDKDir != null && JDKDir != string.Empty)
                {
                    Environment.SetEnvironmentVariable("JDKDir", JDKDir);
                    jdkTest = CheckJavaResult.Valid;
                }
            }
            else
            {
                jdkTest = CheckJavaResult.Valid;
            }

            // Both checks must end as Valid; any other pair, including a cancelled prompt,
            // collapses to NotValid.
            if (javatest == CheckJavaResult.Valid && jdkTest == CheckJavaResult.Valid)
            {
                return CheckJavaResult.Valid;
            }
            else
            {
                return CheckJavaResult.NotValid;
            }
        }

        /// <summary>
        /// The installed RAM in whole GB, also kept in Database.PcInstalledRam
        /// </summary>
        public static ulong CheckRam()
        {
            Database.PcInstalledRam = (ulong)Math.Round(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1073741824.0);
            return Database.PcInstalledRam;
        }
    }
}
