// Stand-in for the game's HTTP account services: password log-in (a name is taken with its password the
// first time it is seen, then only with that password), password migration, the Steam log-in, register and
// link, the player-name query, email capture, the client configuration download and payments, which always
// answer unpaid. Accounts are kept in memory. Keys and paths that the client hides behind its string table
// arrive as opaque tokens and are matched as such.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static class AuthServer
{
    // The private half of the key that the client encrypts passwords with.
    const string PrivateKey = @"-----BEGIN RSA PRIVATE KEY-----
MIICXAIBAAKBgQDrJ1KVbpz7hoZ7I72fwSyumbSLbJApRjvQheHwZ1nQFAhsT9n7
aBwgmdrSwRt6a7Hx4VBetWgaSJAuPLVLXTTXtLrxUq7SVcCDOKjhPTmMW/oVXpKH
8TEzzmyvGLdaWeMrTppwOCXXBJWp2XPiSGSzRhlGO9fuJHeA6Ygio5AdhwIDAQAB
AoGAMIwLtqIBcsQRG3cDfOnKqbk91tLw6DSBwMkDHjiYCCc6nfHWVNrng6t/y6bm
X13AfOlBSGw3M8XrTkBmRUrWz5RExorEZneglolpi/um/v059Aw5mIlVHNtFth+A
mQI6Asc7iCIUCqPv30dCHJNSZfn3NCoqZC1GBgMHV6zGERECQQD46B1YMeJ+Obh9
HlcCooWKW5kPXE3ffjvUV65DX/LJnVlrytw8Rly+BejnMs4RzHXQchtQ8juITs0f
Sg3S6Ah7AkEA8drffbSnkEAZq68RmrCOx8MrBZQPZ2EwWpsWm3e2OJycKjZoBOBC
O3bUraiUWz64Nit/gYj6jbzKeabQbsO/ZQJBAPJAr3bMLn3d3dJguhzFYyWTGvhZ
RS2VZdO4dtH6S4mwzHxeF1XOwarsg46p4uhtz+jNdgqliA2VbIzcfXHdBYsCQBFs
E+dpSRzSEUdV0C3VhCONwp6fQNDQpnwQaft/Dyha18EOtEWNphfEgqOT3kQIa5qz
XXcGWA43yFolEyS3gyUCQHFXYAl9KavAppSAkwfiGx9PU2MDaxLyooUWb/s39FGa
5LDjUdjj+BgoM/cbGq2Ors+Kjq6kRFdd8E8IMDS74v8=
-----END RSA PRIVATE KEY-----";

    // Keys of the log-in answer, as the client reads them (hidden-string tokens).
    const string UserNameKey = "-700089500";
    const string EmailKey = "-700090889";
    const string EmailValidatedKey = "-700062991";
    const string FlagsKey = "-700062242";
    const string AuthTokenKey = "-700062998";
    const string GameLoginKey = "-700063175";
    const string GameUserKey = "-700063192";
    const string GamePasswordKey = "-700091244";
    // The Steam ticket's key in requests, and the availability flag in answers.
    const string TicketKey = "-700073968";
    const string AvailableKey = "-700072074";
    // Paths that are tokens: Steam registration, email capture.
    const string RegisterSteamPath = "/-700073686";
    const string EmailCapturePath = "/-700091346";
    // Configuration: the email service's base address, the maintenance flag and its "on" value.
    const string EmailBaseKey = "-700091392";
    const string MaintenanceKey = "-700063427";
    const string MaintenanceOn = "-700106109";

    static readonly object s_Lock = new object();
    static readonly Dictionary<string, AuthAccount> s_Accounts = new Dictionary<string, AuthAccount>(StringComparer.OrdinalIgnoreCase);
    static readonly List<string> s_CapturedEmails = new List<string>();
    static readonly RSA s_Rsa = CreateRsa();

    static RSA CreateRsa()
    {
        RSA rsa = RSA.Create();
        rsa.ImportFromPem(PrivateKey);
        return rsa;
    }

    public static void Start()
    {
        foreach (string prefix in new[] { "/client_config", "/player/", RegisterSteamPath, EmailCapturePath, "/api/1.0/PaymentsAuth.json" })
        {
            HttpServer.Route(prefix, Handle);
        }
        HttpServer.Start();
    }

    static HttpResponse Handle(HttpRequest request)
    {
        (int status, string body) = Answer(request.Method, request.Path, request.Query, request.Body);
        return new HttpResponse(status, "application/json", Encoding.UTF8.GetBytes(body ?? string.Empty));
    }

    /// <summary>
    /// The answer to one request: status code and JSON body (null for none).
    /// </summary>
    public static (int status, string body) Answer(string method, string path, string query, byte[] body)
    {
        Dictionary<string, JsonElement> request = ReadBody(body);
        Dictionary<string, string> arguments = ReadQuery(query);
        lock (s_Lock)
        {
            switch (path)
            {
                case "/client_config": return (200, Config());
                case "/player/botwquery": return LogIn(Text(request, "username"), Decrypt(Text(request, "password")));
                case "/player/migrate": return Migrate(Text(request, "username"), Text(request, "password"));
                case "/player/find_steam_user": return FindSteamUser(Get(arguments, "steam_ref"));
                case "/player/steamlogin": return SteamLogIn(SteamIdOfTicket(Text(request, TicketKey)));
                case RegisterSteamPath: return RegisterSteamUser(SteamIdOfTicket(Text(request, TicketKey)), Text(request, "player_name"));
                case "/player/query_player_name": return (200, Json(new Dictionary<string, object> { { AvailableKey, IsNameFree(Get(arguments, "name")) } }));
                case "/player/linktosteam": return LinkToSteam(SteamIdOfTicket(Text(request, TicketKey)), Text(request, "username"), Text(request, "password"));
                case EmailCapturePath: return CaptureEmail(Text(request, EmailKey));
                case "/api/1.0/PaymentsAuth.json": return (402, null);
                default: return (404, null);
            }
        }
    }

    static string Config()
    {
        string baseUrl = "http://" + Setting("STANDIN_HOST", "127.0.0.1") + ":" + Setting("STANDIN_HTTP_PORT", "18080") + "/";
        return Json(new Dictionary<string, object>
        {
            { "webServiceUrl", baseUrl },
            { "WEB_SERVICE_BASE_URL", baseUrl },
            { EmailBaseKey, baseUrl },
            { MaintenanceKey, Setting("STANDIN_MAINTENANCE", "0") == "1" ? MaintenanceOn : string.Empty },
            { "latestBuild", long.Parse(Setting("STANDIN_LATEST_BUILD", "0")) },
            { "abTestName", string.Empty },
            { "abTestGroup", 0 },
        });
    }

    static (int, string) LogIn(string name, string password)
    {
        if (string.IsNullOrEmpty(name) || password == null)
        {
            return (400, null);
        }
        AuthAccount account;
        if (!s_Accounts.TryGetValue(name, out account))
        {
            account = new AuthAccount { Name = name, Password = password };
            s_Accounts[name] = account;
        }
        else if (account.Password != password)
        {
            return (401, null);
        }
        return (200, LogInAnswer(account));
    }

    static string LogInAnswer(AuthAccount account)
    {
        account.AuthToken = Guid.NewGuid().ToString("N");
        account.GameAuth = account.GameAuth ?? Guid.NewGuid().ToString("N");
        return Json(new Dictionary<string, object>
        {
            { UserNameKey, account.Name },
            { EmailKey, account.Email },
            { EmailValidatedKey, account.EmailValidated },
            { FlagsKey, account.Flags },
            { AuthTokenKey, account.AuthToken },
            { GameLoginKey, new Dictionary<string, object> { { GameUserKey, account.Name }, { GamePasswordKey, account.GameAuth } } },
        });
    }

    static (int, string) Migrate(string name, string passwordHash)
    {
        AuthAccount account;
        if (name == null || !s_Accounts.TryGetValue(name, out account))
        {
            return (404, null);
        }
        account.PasswordHash = passwordHash;
        return (200, null);
    }

    static AuthAccount SteamAccount(string steamId)
    {
        return steamId == null ? null : s_Accounts.Values.FirstOrDefault(a => a.SteamId == steamId);
    }

    static (int, string) FindSteamUser(string steamId)
    {
        if (string.IsNullOrEmpty(steamId))
        {
            return (400, null);
        }
        AuthAccount account = SteamAccount(steamId);
        if (account != null)
        {
            return (200, Json(new Dictionary<string, object> { { "alreadyExists", true }, { UserNameKey, account.Name } }));
        }
        string displayName = "Player" + steamId;
        return (409, Json(new Dictionary<string, object>
        {
            { "player_info", new Dictionary<string, object> { { "displayName", displayName } } },
            { AvailableKey, IsNameFree(displayName) },
        }));
    }

    static (int, string) SteamLogIn(string steamId)
    {
        AuthAccount account = SteamAccount(steamId);
        return account == null ? (404, null) : (200, LogInAnswer(account));
    }

    static (int, string) RegisterSteamUser(string steamId, string name)
    {
        if (steamId == null || string.IsNullOrEmpty(name))
        {
            return (400, null);
        }
        if (!IsNameFree(name) || SteamAccount(steamId) != null)
        {
            return (409, null);
        }
        AuthAccount account = new AuthAccount { Name = name, SteamId = steamId };
        s_Accounts[name] = account;
        return (200, LogInAnswer(account));
    }

    static (int, string) LinkToSteam(string steamId, string name, string password)
    {
        AuthAccount account;
        if (steamId == null || name == null || !s_Accounts.TryGetValue(name, out account) || account.Password != password)
        {
            return (401, null);
        }
        foreach (AuthAccount linked in s_Accounts.Values.Where(a => a.SteamId == steamId))
        {
            linked.SteamId = null;
        }
        account.SteamId = steamId;
        return (200, null);
    }

    static (int, string) CaptureEmail(string email)
    {
        if (string.IsNullOrEmpty(email) || !email.Contains('@'))
        {
            return (400, null);
        }
        if (s_CapturedEmails.Contains(email, StringComparer.OrdinalIgnoreCase))
        {
            return (409, null);
        }
        s_CapturedEmails.Add(email);
        return (200, Json(new Dictionary<string, object> { { "EmailAddress", email }, { "Flags", new List<string>() } }));
    }

    static bool IsNameFree(string name)
    {
        return !string.IsNullOrEmpty(name) && !s_Accounts.ContainsKey(name);
    }

    /// <summary>
    /// The Steam stand-in's ticket starts with the user's Steam ID, 8 bytes little-endian.
    /// </summary>
    static string SteamIdOfTicket(string ticket)
    {
        try
        {
            byte[] bytes = Convert.FromHexString(ticket ?? string.Empty);
            return bytes.Length < 8 ? null : BitConverter.ToUInt64(bytes, 0).ToString();
        }
        catch (FormatException)
        {
            return null;
        }
    }

    static string Decrypt(string encrypted)
    {
        try
        {
            return Encoding.UTF8.GetString(s_Rsa.Decrypt(Convert.FromBase64String(encrypted ?? string.Empty), RSAEncryptionPadding.Pkcs1));
        }
        catch (Exception e) when (e is CryptographicException || e is FormatException)
        {
            return null;
        }
    }

    static Dictionary<string, JsonElement> ReadBody(byte[] body)
    {
        if (body == null || body.Length == 0)
        {
            return new Dictionary<string, JsonElement>();
        }
        try
        {
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body) ?? new Dictionary<string, JsonElement>();
        }
        catch (JsonException)
        {
            return new Dictionary<string, JsonElement>();
        }
    }

    static Dictionary<string, string> ReadQuery(string query)
    {
        Dictionary<string, string> arguments = new Dictionary<string, string>();
        foreach (string pair in (query ?? string.Empty).TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int separator = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(separator < 0 ? pair : pair.Substring(0, separator));
            arguments[key] = separator < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(separator + 1).Replace('+', ' '));
        }
        return arguments;
    }

    static string Text(Dictionary<string, JsonElement> request, string key)
    {
        JsonElement value;
        return request.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }

    static string Get(Dictionary<string, string> arguments, string key)
    {
        string value;
        return arguments.TryGetValue(key, out value) ? value : null;
    }

    static string Setting(string name, string fallback)
    {
        return Environment.GetEnvironmentVariable(name) ?? fallback;
    }

    static string Json(object value)
    {
        return JsonSerializer.Serialize(value);
    }
}
