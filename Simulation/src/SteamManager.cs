using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// Lazily started Steam wrapper; GetInstance runs the startup at most once.
/// </summary>
internal sealed class SteamManager
{
	static SteamManager _instance;
	static bool _steamInitialized;
	static bool _loggedOn;

	public static SteamManager GetInstance()
	{
		if (_instance == null)
		{
			Initialize();
		}
		return _instance;
	}

	public bool IsSteamReady()
	{
		return _steamInitialized && _loggedOn;
	}

	static void Initialize()
	{
		_instance = new SteamManager();

		// An Init exception counts as not initialized rather than stopping startup.
		try
		{
			_steamInitialized = SteamAPI.Init();
		}
		catch (Exception)
		{
			_steamInitialized = false;
		}

		if (_steamInitialized)
		{
			_loggedOn = SteamUser.BLoggedOn();
			if (_loggedOn)
			{
				SteamUtils.SetOverlayNotificationPosition(ENotificationPosition.k_EPositionTopLeft);

				// Reuses an existing host object so SteamCore exists only once across scene loads.
				GameObject steamObject = GameObject.Find(ResourceStrings.Lookup(-700169035));
				if (steamObject == null)
				{
					steamObject = new GameObject(ResourceStrings.Lookup(-700169035));
					UnityEngine.Object.DontDestroyOnLoad(steamObject);
				}

				if (steamObject.GetComponent<SteamCore>() == null)
				{
					steamObject.AddComponent<SteamCore>();
				}
			}
			else
			{
				Utility.Console.Log(ResourceStrings.Lookup(-700169056));
			}
		}
		else
		{
			Utility.Console.Log(ResourceStrings.Lookup(-700169085));
		}
	}
}
