// Stand-in for CmlLib.Core's MSession: only the members that QLauncher.Core calls.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CmlLib.Core.Auth
{
    /// <summary>
    /// A player's session as the game is started with it.
    /// </summary>
    public class MSession
    {
        public string? Username { get; set; }

        public string? UUID { get; set; }

        public string? AccessToken { get; set; }

        /// <summary>
        /// An offline session: the UUID is made from the name, so a name keeps its UUID, and the token is random.
        /// </summary>
        public static MSession GetOfflineSession(string username)
        {
            return new MSession
            {
                Username = username,
                UUID = new Guid(MD5.HashData(Encoding.UTF8.GetBytes("OfflinePlayer:" + username))).ToString("N"),
                AccessToken = Guid.NewGuid().ToString("N")
            };
        }
    }
}
