// Stand-in for Steamworks.NET: a Steam ID.
namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }
}
