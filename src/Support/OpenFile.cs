using System;
using System.IO;

namespace QLauncher.Support
{
    /// <summary>
    /// The folder prompt that CheckJava opens for a Java folder that is not set; it asks on the console.
    /// </summary>
    public static class OpenFile
    {
        private static TextReader input = Console.In;
        private static TextWriter output = Console.Out;

        /// <summary>
        /// Prepares the prompt on the console as it is now.
        /// </summary>
        public static void Initialize()
        {
            input = Console.In;
            output = Console.Out;
        }

        /// <summary>
        /// Asks for the folder of the given kind, e.g. "JRE"
        /// </summary>
        /// <returns> The folder when it exists, else an empty string </returns>
        public static string Execute(string kind)
        {
            output.WriteLine($"Choose the {kind} folder:");
            string? folder = input.ReadLine();
            return folder != null && Directory.Exists(folder) ? folder : string.Empty;
        }
    }
}
