/*
 * Reports this machine's IP address from Unity's legacy Network player, or checks a given address
 * against it.
 */
using UnityEngine;

public static class NetworkIpInfo
{
	public static bool IsMe(string ip)
	{
		string ipAddress = Network.player.ipAddress;
		return string.Compare(ipAddress, ip) == 0;
	}

	public static string GetMyIp()
	{
		string ipAddress = Network.player.ipAddress;
		return ipAddress;
	}
}
