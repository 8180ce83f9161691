using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using Utility;
using PlayerEvriVex;
using BCrypt.Net;
using Svelto.ServiceLayer;

internal sealed class RemoteSettings
{
	/// <summary>
	/// Static, so the enabled flag is shared across all RemoteSettings instances, while version and
	/// visibility are per instance.
	/// </summary>
	private static bool isEnabled;
	
	private string version;
	
	private bool isVisible;

	private Dictionary<string, string> values;
	private bool isLoaded;
	private Action<Dictionary<string, string>, string> onLoaded;
	private Action<string> onVersionChanged;
	private Action<bool> onEnabledChanged;
	private Action<bool> onVisibleChanged;
	
    private IServiceRequestFactory requestFactory;
	
	[Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        private get
        {
            return requestFactory;
        }
        set
        {
            requestFactory = value;
        }
    }

	public RemoteSettings()
	{
		version = "OUISQ";
		isVisible = true;
		values = new Dictionary<string, string>();
		// Each event starts as an empty delegate so it can be invoked without null checks.
		onLoaded = delegate { };
		onVersionChanged = delegate { };
		onEnabledChanged = delegate { };
		onVisibleChanged = delegate { };
	}

	public void FetchSettings(IServiceRequestFactory factory)
	{
		IServiceRequest request = factory.Create<IGetChatSettingsRequest>()
			.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<RequestOptions>(
				delegate(RequestOptions options)
				{
					values = options.headers;
					version = options.name;
					isEnabled = options.isEnabled;
					isVisible = options.isVisible;
					NotifyLoaded();
				}, 
		OnFetchFailed));
		request.Execute();
	}
	
	/// <summary>
	/// A failed fetch still marks the settings as loaded, so waiting listeners fire with the
	/// defaults.
	/// </summary>
	private void OnFetchFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
        NotifyLoaded();
    }
	
	private void NotifyLoaded()
    {
        isLoaded = true;
        onLoaded(values, version);
        onEnabledChanged(isEnabled);
        onVisibleChanged(isVisible);
    }
	
	/// <summary>
	/// Late subscribers are called immediately with the current values and are not kept for later
	/// notifications.
	/// </summary>
	internal void AddLoadedListener(Action<Dictionary<string, string>, string> listener)
	{
        if (isLoaded)
        {
            listener(values, version);
            return;
        }
		
		onLoaded = (Action<Dictionary<string, string>, string>)Delegate.Combine(onLoaded, listener);
	}
	
	internal void AddVersionListener(Action<string> listener)
	{
		onVersionChanged = (Action<string>)Delegate.Combine(onVersionChanged, listener);
	}
	
	internal void AddEnabledListener(Action<bool> listener)
	{
		onEnabledChanged = (Action<bool>)Delegate.Combine(onEnabledChanged, listener);
	}
	
	internal void AddVisibleListener(Action<bool> listener)
	{
		onVisibleChanged = (Action<bool>)Delegate.Combine(onVisibleChanged, listener);
	}
	
	internal void RemoveLoadedListener(Action<Dictionary<string, string>, string> listener)
	{
		onLoaded = (Action<Dictionary<string, string>, string>)Delegate.Remove(onLoaded, listener);
	}
	
	internal void RemoveVersionListener(Action<string> listener)
	{
		onVersionChanged = (Action<string>)Delegate.Remove(onVersionChanged, listener);
	}
	
	internal void RemoveEnabledListener(Action<bool> listener)
	{
		onEnabledChanged = (Action<bool>)Delegate.Remove(onEnabledChanged, listener);
	}
	
	internal void RemoveVisibleListener(Action<bool> listener)
	{
		onVisibleChanged = (Action<bool>)Delegate.Remove(onVisibleChanged, listener);
	}
	
	internal string GetVersion()
	{
		return version;
	}
	
	/// <summary>
	/// Returns the first key whose value matches, in dictionary enumeration order. With no match it
	/// returns the same placeholder as the version default.
	/// </summary>
	internal string GetKeyForValue(string value)
	{
		foreach (KeyValuePair<string, string> keyValuePair in values)
		{
			if (keyValuePair.Value == value)
			{
				return keyValuePair.Key;
			}
		}
		return "OUISQ";
	}
	
	internal string GetLocalizedValue(string key)
	{
		if (!values.ContainsKey(key))
		{
			return "OUISQ";
		}
		// Values containing "select_" are treated as string-table keys and localized; all other
		// values are returned unchanged.
		if (values[key].IndexOf("select_") > -1)
		{
			return StringTableBase<StringTable>.Instance.GetString(values[key]);
		}
		return values[key];
	}
	
	internal bool IsEnabled()
	{
		return isEnabled;
	}
	
	internal bool IsVisible()
	{
		return isVisible;
	}

	internal void SetValues(string newVersion, bool enabled, bool visible)
	{
		// The change flag is computed before any field is assigned, since the comparisons below
		// would no longer see the old values afterwards.
		bool flag = newVersion != version || enabled != isEnabled || visible != isVisible;
		if (newVersion != version)
		{
			version = newVersion;
			onVersionChanged(version);
		}
		if (enabled != isEnabled)
		{
			isEnabled = enabled;
			onEnabledChanged(isEnabled);
		}
		if (visible != isVisible)
		{
			isVisible = visible;
			onVisibleChanged(isVisible);
		}
		if (flag)
		{
			ServiceLocator.GetInstance().RequestClient(delegate(Client client)
			{
                StatusRecord record = new StatusRecord();
                record.title = version;
                record.isEnabled = isEnabled;
                // isHidden is filled from isVisible.
                record.isHidden = isVisible;
				IServiceRequest request = RequestFactory.Create<IIdentityRequest, StatusRecord>(record)
					.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer(delegate
					{
						Utility.Console.Log("CACHE SUBMITTED");
					}, delegate(Svelto.ServiceLayer.ServiceBehaviour behaviour)
					{
						Utility.Console.LogError("CACHE SUBMIT FAILED");
					}));
				request.Execute();
			}, null);
		}
	}
}
