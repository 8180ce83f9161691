/*
 * The download half of the configuration routine: it fetches the configuration document, keeps its
 * values as the server config, and then calls back. A failed download or a document that is not a
 * JSON object leaves the server config unset, so lookups fall back to the defaults.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

internal static partial class LocalizationLookup
{
  private const string ConfigAddress = "client_config";

  private sealed partial class WwwLoadRoutine
  {
    public bool MoveNext ()
    {
      switch (this.state)
      {
      case 0:
        this.sourceKey = LocalizationLookup.ConfigAddress;
        this.www = new WWW(this.sourceKey);
        this.current = this.www;
        this.state = 1;
        return true;
      case 1:
        try
        {
          if (this.www.error != null)
          {
            this.sourceError = new Exception(this.www.error);
          }
          else
          {
            LocalizationLookup.serverConfig = LocalizationLookup.ReadObject(JsonDocument.Parse(this.www.bytes).RootElement) as Dictionary<string, object>;
          }
        }
        catch (Exception e)
        {
          this.loadError = e;
        }
        finally
        {
          this.Dispose();
        }
        if (LocalizationLookup.serverConfig != null)
        {
          this.onLoaded();
        }
        else
        {
          RemoteLogger.LogError(LocalizationLookup.missingConfigMessage, (this.sourceError ?? this.loadError)?.Message, null, null);
          this.onFinished();
        }
        return false;
      default:
        return false;
      }
    }
  }

  /// <summary>
  /// JSON values as the rest of the code reads them: objects as dictionaries, arrays as lists,
  /// whole numbers as long, other numbers as double.
  /// </summary>
  private static object ReadObject (JsonElement element)
  {
    switch (element.ValueKind)
    {
    case JsonValueKind.Object:
      Dictionary<string, object> dictionary = new Dictionary<string, object>();
      foreach (JsonProperty property in element.EnumerateObject())
      {
        dictionary[property.Name] = LocalizationLookup.ReadObject(property.Value);
      }
      return dictionary;
    case JsonValueKind.Array:
      List<object> list = new List<object>();
      foreach (JsonElement item in element.EnumerateArray())
      {
        list.Add(LocalizationLookup.ReadObject(item));
      }
      return list;
    case JsonValueKind.String:
      return element.GetString();
    case JsonValueKind.Number:
      long number;
      return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
    case JsonValueKind.True:
      return true;
    case JsonValueKind.False:
      return false;
    default:
      return null;
    }
  }
}
