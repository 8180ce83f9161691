/*
 * Resolves typed configuration values by key. It prefers a server-provided dictionary and falls
 * back to built-in defaults filled in the static constructor, logging remotely whenever a fallback
 * or a miss occurs. It also creates a WWW-based enumerator routine whose Dispose releases the
 * request it holds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

internal static partial class LocalizationLookup
{
  private static string missingConfigMessage;

  private static System.Collections.Generic.Dictionary<string, object> serverConfig;

  /// <summary>
  /// Built once with nine key/value pairs of looked-up strings; readonly keeps the dictionary
  /// reference fixed.
  /// </summary>
  private static readonly System.Collections.Generic.Dictionary<string, object> defaultConfig;

  static LocalizationLookup ()
  {
    LocalizationLookup.missingConfigMessage = ResourceStrings.Lookup(-700100391);
    System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
    dictionary.Add(ResourceStrings.Lookup(-700100596), ResourceStrings.Lookup(-700100507));
    dictionary.Add(ResourceStrings.Lookup(-700100529), ResourceStrings.Lookup(-700100190));
    dictionary.Add(ResourceStrings.Lookup(-700097568), ResourceStrings.Lookup(-700100212));
    dictionary.Add(ResourceStrings.Lookup(-700100138), ResourceStrings.Lookup(-700100151));
    dictionary.Add(ResourceStrings.Lookup(-700100333), ResourceStrings.Lookup(-700100342));
    dictionary.Add(ResourceStrings.Lookup(-700100262), ResourceStrings.Lookup(-700099916));
    dictionary.Add(ResourceStrings.Lookup(-700099938), ResourceStrings.Lookup(-700099854));
    dictionary.Add(ResourceStrings.Lookup(-700091392), ResourceStrings.Lookup(-700099876));
    dictionary.Add(ResourceStrings.Lookup(-700089358), ResourceStrings.Lookup(-700100058));
    LocalizationLookup.defaultConfig = dictionary;
  }

  /// <summary>
  /// Lookup order: the server config (or the defaults if there is none, with a log), then the
  /// defaults, then failure. A stored value that is not a T throws. A key absent from the server
  /// config but present in the defaults returns the default after logging. A key in neither logs,
  /// sets default(T) and returns false.
  /// </summary>
  public static bool TryGetLocalized<T> (string key, out T value)
  {
    System.Collections.Generic.Dictionary<string, object> dictionary = LocalizationLookup.serverConfig;
    if (dictionary == null)
    {
      // This logs on every call for as long as the server config is null.
      RemoteLogger.LogError(LocalizationLookup.missingConfigMessage, null, null, null);
      dictionary = LocalizationLookup.defaultConfig;
    }
    object obj;
    if (dictionary.TryGetValue(key, out obj))
    {
      if (obj is T)
      {
        value = (T)obj;
        return true;
      }
      throw new Exception(ResourceStrings.Lookup(-700100004) + key + ResourceStrings.Lookup(-700094715));
    }
    if (LocalizationLookup.defaultConfig.TryGetValue(key, out obj))
    {
      RemoteLogger.LogError(ResourceStrings.Lookup(-700099671) + key + ResourceStrings.Lookup(-700094715), null, null, null);
      value = (T)obj;
      return true;
    }
    RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700099631) + key + ResourceStrings.Lookup(-700094715), null, null, null);
    value = default(T);
    return false;
  }

  [System.Diagnostics.DebuggerHiddenAttribute()]
  public static System.Collections.IEnumerator WaitForWww (System.Action onComplete)
  {
    WwwLoadRoutine routine = new WwwLoadRoutine();
    // Both fields get the same action, so either path reaches the caller's callback.
    routine.onLoaded = onComplete;
    routine.onFinished = onComplete;
    return routine;
  }

  private sealed partial class WwwLoadRoutine : IEnumerator<object>, IEnumerator, IDisposable
  {
    internal string sourceKey;

    internal Exception sourceError;

    internal string fallbackKey;

    internal Exception fallbackError;

    internal string resultKey;

    internal WWW www;

    internal System.Action onLoaded;

    internal Exception loadError;

    /// <summary>
    /// Position within the routine; Dispose sets it to -1.
    /// </summary>
    internal int state;

    internal object current;

    internal System.Action onFinished;

    object IEnumerator<object>.Current {
      [DebuggerHidden]
      get
      {
        return this.current;
      }
    }

    object IEnumerator.Current {
      [DebuggerHidden]
      get
      {
        return this.current;
      }
    }

    [DebuggerHidden]
    public void Dispose ()
    {
      // The cast to uint turns a prior -1 into 4294967295, which matches no case, so a second
      // Dispose does nothing.
      uint num = (uint)this.state;
      this.state = -1;
      switch (num)
      {
      // Only state 1 holds an open www, which the finally block disposes.
      case 1u:
        try
        {
        }
        finally
        {
          if (this.www != null)
          {
            ((IDisposable)this.www).Dispose();
          }
        }
        break;
      case 0u:
        break;
      }
    }

    [DebuggerHidden]
    public void Reset ()
    {
      // The routine cannot be restarted; create a new one through WaitForWww.
      throw new NotSupportedException();
    }
  }
}
