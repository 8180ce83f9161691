/*
 * Talks to a player web service for the game client: Steam ticket login, Steam account lookup and
 * linking, registration, username and password sign-in, name availability checks and migration.
 * Each public entry point starts a coroutine on TaskRunner.Instance. Most of these coroutines
 * first fetch a hex-encoded Steam session ticket, then hand a request path and an optional body to
 * WaitForWebService. WaitForWebService builds the URL from localized data, sends a GET or a JSON
 * POST through Unity's WWW, passes the finished request to the caller's lambda and disposes of it
 * afterwards. Each lambda sorts the response by its STATUS header into the caller's callbacks.
 */
using RoboCraft.MiniJSON;
using Steamworks;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class RoboAuthService
{
	/// <summary>
	/// Holds only a public key, loaded once by the static constructor; Encrypt uses it for the
	/// password that Authenticate sends.
	/// </summary>
	private static readonly RSACryptoServiceProvider RsaCSP;

	/// <summary>
	/// The static constructor runs before any member of the class is first used, so the key is
	/// always loaded before Encrypt can run.
	/// </summary>
	static RoboAuthService()
	{
		RsaCSP = new RSACryptoServiceProvider();
		// The auth server's public key: the stand-in's (stubs/Servers/Auth holds its private half).
		RsaCSP.FromXmlString("<RSAKeyValue><Modulus>6ydSlW6c+4aGeyO9n8Esrpm0i2yQKUY70IXh8GdZ0BQIbE/Z+2gcIJna0sEbemux8eFQXrVoGkiQLjy1S10017S68VKu0lXAgzio4T05jFv6FV6Sh/ExM85srxi3WlnjK06acDgl1wSVqdlz4khks0YZRjvX7iR3gOmIIqOQHYc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
	}

	/// <summary>
	/// Fills a 1024-byte buffer with a Steam auth session ticket and returns only the first
	/// cbTicket bytes as lowercase hex with the dashes removed; bytes 0x0A, 0xFF become "0aff". It
	/// throws before asking Steam if Steam is not ready. Inside a coroutine, that exception ends
	/// the coroutine before any request is sent, and no callback runs.
	/// </summary>
	private static string GetSteamTicket()
	{
		const int maxTicketSize = 1024;
		uint cbTicket = 0;

		byte[] ticket = new byte[maxTicketSize]; //get the authorization ticket.

		// Do not authenticate the user if steam is not initialized
		if (!SteamManager.GetInstance().IsSteamReady())
		{
			throw new Exception("Failed to authenticate user");
		}

		// Show message confirming the user should authenticate
		Utility.Console.Log("Please authenticate");
		SteamUser.GetAuthSessionTicket(ticket, maxTicketSize, out cbTicket);
		// Return steam ticket
		return BitConverter.ToString(ticket, 0, (int) cbTicket).Replace("-", string.Empty).ToLowerInvariant();
	}

	public static void ValidateSteamUser(Action<Dictionary<string, object>> success, Action warning, Action<Exception> failed)
	{
		TaskRunner.Instance.Run(ValidateSteamUserInternal(success, warning, failed), false);
	}

	/// <summary>
	/// Waits half a second before reading the ticket. Then it posts the ticket under a key taken
	/// from ResourceStrings.
	/// </summary>
	public static IEnumerator ValidateSteamUserInternal(Action<Dictionary<string, object>> success, Action warning, Action<Exception> failed)
	{
		yield return new WaitForSeconds(0.5f);

		var steamTicket = GetSteamTicket();

		// One Exception is created up front and handed to failed on every failing path; it is
		// never thrown, so it carries no stack trace.
		var e = new Exception("Failed to update steam ticket");

		Utility.Console.Log("Now validating the users steam ticket");

		yield return WaitForWebService("player/steamlogin", new Dictionary<string, object>
		{ { ResourceStrings.Lookup(-700073968), steamTicket } }, www =>
		{
			// A response with no STATUS header counts as a failed connection. With an error set,
			// two particular status texts lead to warning and any other status to failed. Without
			// an error, a status containing "OK" parses the body.
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.error != null)
				{
					// STATUS should be the error code
					if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072330)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073269) + www.responseHeaders["STATUS"], null, null);
						warning();
					}
					else if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072244)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073269) + www.responseHeaders["STATUS"], null, null);
						warning();
					}
					else
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
						// Opps we've got a error!
						failed(e);
					}
				}
				else if (www.responseHeaders["STATUS"].Contains("OK"))
				{
					// Contains matches substrings, so any STATUS holding "OK" lands here. The as
					// cast hands success null when the top-level JSON is not an object.
					var result = Json.Deserialize(Encoding.UTF8.GetString(www.bytes));
					success(result as Dictionary<string, object>);
				}
				else
				{
					RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
					// Opps we've got a error!
					failed(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED To Connect", null, null);
				failed(e);
			}
		});
	}

	public static void FindSteamUser(Action<Dictionary<string, object>> success, Action<Dictionary<string, object>, bool> alreadyLinked, Action noSteamFound, Action<Exception> failed)
	{
		Utility.Console.Log("Ticket From Steam :");

		var e = new Exception("Failed to update steam ticket");

		// The CSteamID value is put into the URL through string concatenation, which calls its
		// ToString.
		var steamUserId = SteamUser.GetSteamID();

		TaskRunner.Instance.Run(WaitForWebService("player/find_steam_user?steam_ref=" + steamUserId, null, www =>
		{
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.responseHeaders["STATUS"].Contains("OK"))
				{
					var playerInfo = Json.Deserialize(Encoding.UTF8.GetString(www.bytes));
					success(playerInfo as Dictionary<string, object>);
				}
				else if (www.responseHeaders["STATUS"].Contains("Conflict"))
				{
					var playerInfo = Json.Deserialize(Encoding.UTF8.GetString(www.bytes)) as Dictionary<string, object>;
					// A Conflict body must be a JSON object holding a "player_info" object and a
					// bool under the looked-up key. A missing key throws KeyNotFoundException, a
					// non-object body gives a NullReferenceException, and a wrong type gives
					// InvalidCastException.
					alreadyLinked(playerInfo["player_info"] as Dictionary<string, object>, (bool)playerInfo[ResourceStrings.Lookup(-700072074)]);
				}
				else
				{
					RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
					// Opps we've got a error!
					failed(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED To Connect", null, null);
				failed(e);
			}
		}), true);
	}

	public static void RegisterSteamUser(string playerName, Action<Dictionary<string, object>> success, Action failed, Action<Exception> error)
	{
		TaskRunner.Instance.Run(RegisterSteamUserInternal(playerName, success, failed, error), false);
	}

	/// <summary>
	/// Runs in the same order as ValidateSteamUserInternal: delay, ticket, then a POST of the
	/// ticket and the chosen player name. Two particular error statuses call failed with no
	/// argument, and every other failure calls error with e.
	/// </summary>
	static IEnumerator RegisterSteamUserInternal(string playerName, Action<Dictionary<string, object>> success, Action failed, Action<Exception> error)
	{
		yield return new WaitForSeconds(0.5f);

		var steamTicket = GetSteamTicket();

		Utility.Console.Log(ResourceStrings.Lookup(-700073498));

		var e = new Exception("Failed to register");

		yield return WaitForWebService(ResourceStrings.Lookup(-700073686), new Dictionary<string, object>
		{ { ResourceStrings.Lookup(-700073968), steamTicket }, { "player_name", playerName } }, www =>
		{
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.error != null)
				{
					if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072330)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073606) + www.responseHeaders["STATUS"], null, null);
						failed();
					}
					else if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700090910)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073606) + www.responseHeaders["STATUS"], null, null);
						failed();
					}
					else
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
						// Opps we've got a error!
						error(e);
					}
				}
				else if (www.responseHeaders["STATUS"].Contains("OK"))
				{
					var playerInfo = Json.Deserialize(Encoding.UTF8.GetString(www.bytes));
					success(playerInfo as Dictionary<string, object>);
				}
				else
				{
					RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
					// Opps we've got a error!
					error(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED To Connect", null, null);
				error(e);
			}
		});
	}

	/// <summary>
	/// The false argument selects PKCS#1 v1.5 padding rather than OAEP. The padding is random, so
	/// the same password gives different ciphertext on each call. The UTF-8 bytes must fit within
	/// the key size minus 11 bytes, or RSA Encrypt throws CryptographicException.
	/// </summary>
	private static string Encrypt(string data)
	{
		return Convert.ToBase64String(RsaCSP.Encrypt(Encoding.UTF8.GetBytes(data), false));
	}

	public static void Authenticate(string username, string password, Action<Dictionary<string, object>> success, Action signInFailed, Action<Exception> failed)
	{
		TaskRunner.Instance.Run(AuthenticateInternal(username, password, success, signInFailed, failed), false);
	}

	/// <summary>
	/// Needs no Steam ticket and has no delay; the password goes out RSA-encrypted and
	/// Base64-encoded. Among error statuses, the first looked-up text leads to signInFailed. The
	/// second leads to failed with a fresh "Incorrect credentials" exception rather than e, so
	/// callers can tell the two cases apart by the message. The checks run in order, so a status
	/// containing both texts takes the first branch.
	/// </summary>
	static IEnumerator AuthenticateInternal(string username, string password, Action<Dictionary<string, object>> success, Action signInFailed, Action<Exception> failed)
	{
		Utility.Console.Log("Authenticating");

		var e = new Exception("Failed to Authenticate player");

		yield return WaitForWebService("player/botwquery", new Dictionary<string, object>
		{ { "username", username }, { "password", Encrypt(password) }, { "is_suppress_error_status", true } }, 
		www =>
		{
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.error != null)
				{
					if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072244)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with Forbidden (Banned user) STATUS " + www.responseHeaders["STATUS"], null, null);
						signInFailed();
					}
					else if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072330)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with Unauthorized (Incorrect credentials) STATUS " + www.responseHeaders["STATUS"], null, null);
						// Incorrect credentials
						failed(new Exception("Incorrect credentials"));
					}
					else
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
						// Opps we've got a error!
						failed(e);
					}
				}
				else if(www.responseHeaders["STATUS"].Contains("OK"))
				{
					var playerInfo = Json.Deserialize(Encoding.UTF8.GetString(www.bytes));
					success(playerInfo as Dictionary<string, object>);
				}
				else
				{
					RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
					// Opps we've got a error!
					failed(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED To Connect", null, null);
				// Opps we've got a error!
				failed(e);
			}
		});
	}

	/// <summary>
	/// Uri.EscapeDataString keeps the name from breaking the query string; "a b&amp;c" is sent as
	/// "a%20b%26c". A non-object body reports the name as unavailable, but a missing flag key
	/// throws. The queried name is passed back alongside the flag, so a caller can tell which
	/// request an answer belongs to.
	/// </summary>
	public static void IsPlayerNameAvailable(string playerName, Action<string, bool> success, Action failed)
	{
		TaskRunner.Instance.Run(WaitForWebService(string.Format("player/query_player_name?name={0}", Uri.EscapeDataString(playerName)), null, www =>
		{
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.responseHeaders["STATUS"].Contains("OK"))
				{
					var result = Json.Deserialize(Encoding.UTF8.GetString(www.bytes)) as Dictionary<string, object>;
					var playerNameIsAvailable = result != null && (bool) result[ResourceStrings.Lookup(-700072074)];
					success(playerName, playerNameIsAvailable);
				}
				else
				{
					failed();
				}
			}
			else
			{
				failed();
			}
		}), true);
	}

	public static void LinkToSteam(string username, string password, Action success, Action signInFailed, Action<Exception> failed)
	{
		TaskRunner.Instance.Run(LinkToSteamInternal(username, password, success, signInFailed, failed), false);
	}

	/// <summary>
	/// Posts the Steam ticket together with the username and password as given. Two error statuses
	/// lead to signInFailed and any other error to failed. Without an error, either "OK" or a
	/// second looked-up status text counts as success.
	/// </summary>
	static IEnumerator LinkToSteamInternal(string username, string password, Action success, Action signInFailed, Action<Exception> failed)
	{
		yield return new WaitForSeconds(0.5f);

		var steamTicket = GetSteamTicket();

		Utility.Console.Log("Now validating the credentials");

		var e = new Exception("Failed to login to existing player");

		yield return WaitForWebService("player/linktosteam", new Dictionary<string, object>
		{ { ResourceStrings.Lookup(-700073968), steamTicket }, { "username", username }, { "password", password } }, 
		www =>
		{
			if (www.responseHeaders.ContainsKey("STATUS"))
			{
				if (www.error != null)
				{
					if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700072330)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073970) + www.responseHeaders["STATUS"], null, null);
						signInFailed();
					}
					else if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700090910)))
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700073970) + www.responseHeaders["STATUS"], null, null);
						signInFailed();
					}
					else
					{
						RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
						failed(e);
					}
				}
				else if (www.responseHeaders["STATUS"].Contains("OK"))
				{
					success(); return;
				}
				else if (www.responseHeaders["STATUS"].Contains(ResourceStrings.Lookup(-700073541)))
				{
					success(); return;
				}
				else
				{
					RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED with STATUS " + www.responseHeaders["STATUS"], null, null);
					// Opps we've got a error!
					failed(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), "FAILED To Connect", null, null);
				failed(e);
			}
		});
	}

	/// <summary>
	/// A null success is replaced with a no-op so the lambda can call it unconditionally. success
	/// runs on any completed response, whatever its STATUS, including when the connection fails. It
	/// never runs if WaitForWebService stops early because the URL is missing.
	/// </summary>
	public static void Migrate(string username, string password, Action success = null)
	{
		success = success ?? (() => { });
		TaskRunner.Instance.Run(WaitForWebService("player/migrate", new Dictionary<string, object> { { "username", username }, { "password", password } }, www => success()), true);
	}

	/// <summary>
	/// If the "webServiceUrl" entry is missing, the coroutine logs and ends without calling
	/// onComplete, so none of the caller's callbacks fire. The request path is appended straight to
	/// the base URL, so the base must end with a '/'.
	/// </summary>
	public static IEnumerator WaitForWebService(string request, Dictionary<string, object> data, Action<WWW> onComplete)
	{
		string webServiceUrl;
		if (!LocalizationLookup.TryGetLocalized("webServiceUrl", out webServiceUrl))
		{
			RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700061857), ResourceStrings.Lookup(-700090957), null, null);
			yield break;
		}

		WWW www;
		// A non-null data dictionary turns the call into a POST with a JSON body; null gives a
		// plain GET, as FindSteamUser and IsPlayerNameAvailable use.
		if (data != null)
		{
			var dataString = Json.Serialize(data);
			var dataBytes = Encoding.ASCII.GetBytes(dataString);
			var postHeader = new Dictionary<string, string> { { "Content-Type", "application/json; charset=UTF-8" } };
			www = new WWW(webServiceUrl + request, dataBytes, postHeader);
		}
		else
		{
			www = new WWW(webServiceUrl + request);
		}

		// Yielding the WWW suspends the coroutine until the request finishes, so onComplete always
		// sees a completed request.
		yield return www;
		// The finally block disposes of the request even when onComplete throws, for example on
		// the cast failures in FindSteamUser.
		try
		{
			onComplete(www);
		}
		finally
		{
			www.Dispose();
		}
	}
}
