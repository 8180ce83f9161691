// Stand-in for Steamworks.NET: the signed-in Steam user, as named by STANDIN_STEAM_USER.
// An auth session ticket is the user's Steam ID (8 bytes, little-endian) followed by 8 random
// bytes, so the stand-in auth server can tell whose ticket it is.
using System;
using System.Security.Cryptography;

namespace Steamworks
{
    public static class SteamUser
    {
        private static uint _lastTicket;

        public static bool BLoggedOn()
        {
            return SteamAPI.initialized;
        }

        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamAPI.steamId);
        }

        /// <summary>
        /// Writes the ticket into pTicket and returns its handle; 0 with no ticket when Steam is not
        /// running or the buffer is too small.
        /// </summary>
        public static uint GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            pcbTicket = 0;
            if (!SteamAPI.initialized || cbMaxTicket < 16)
            {
                return 0;
            }
            BitConverter.TryWriteBytes(new Span<byte>(pTicket, 0, 8), SteamAPI.steamId);
            RandomNumberGenerator.Fill(new Span<byte>(pTicket, 8, 8));
            pcbTicket = 16;
            return ++_lastTicket;
        }
    }
}
