/// <summary>
/// Write-only flag marking an object as belonging to a remote player.
/// </summary>
public interface IRemoteMultiplayer
{
	bool isRemotePlayer { set; }
}
