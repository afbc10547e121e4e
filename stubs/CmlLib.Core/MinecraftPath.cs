// Stand-in for CmlLib.Core's MinecraftPath: only the members that QLauncher.Core calls.
namespace CmlLib.Core
{
    /// <summary>
    /// The game folder: versions/NAME/NAME.json and NAME.jar for each installed version, libraries/ for the rest.
    /// </summary>
    public class MinecraftPath
    {
        public MinecraftPath(string basePath)
        {
            BasePath = System.IO.Path.GetFullPath(basePath);
        }

        public string BasePath { get; }
    }
}
