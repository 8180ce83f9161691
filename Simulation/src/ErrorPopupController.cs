/*
 * Each TryShowError call shows at most one pending error popup. It picks by priority from flags
 * and message texts that other code sets through the static setters. Connection loss or server
 * unavailability comes first, then a pending update, a pending custom message, a rename request
 * and a failed purchase. Each popup clears its own flag as it is shown and marks an error as
 * showing until its close callback runs.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;

internal sealed class ErrorPopupController
{
	public ErrorPopupController()
	{
	}

	/// <summary>
	/// TryShowError does not read this flag itself; this method is the check that keeps popups from
	/// stacking.
	/// </summary>
	public bool CanShowError()
	{
		return !_errorShowing;
	}

	static bool IsConnectionLost()
	{
		return _connectionLost;
	}

	public static void SetConnectionLost(bool value)
	{
		_connectionLost = value;
	}

	static bool IsServerUnavailable()
	{
		return _serverUnavailable;
	}

	public static void SetServerUnavailable(bool value)
	{
		_serverUnavailable = value;
	}

	static bool IsUpdatePending()
	{
		return _updatePending;
	}

	public static void SetUpdatePending(bool value)
	{
		_updatePending = value;
	}

	static bool IsRenameRequested()
	{
		return _renameRequested;
	}

	public static void SetRenameRequested(bool value)
	{
		_renameRequested = value;
	}

	static bool IsPurchaseFailed()
	{
		return _purchaseFailed;
	}

	public static void SetPurchaseFailed(bool value)
	{
		_purchaseFailed = value;
	}

	static string GetPendingErrorTitle()
	{
		return _pendingErrorTitle;
	}

	public static void SetPendingErrorTitle(string value)
	{
		_pendingErrorTitle = value;
	}

	static string GetPendingErrorBody()
	{
		return _pendingErrorBody;
	}

	public static void SetPendingErrorBody(string value)
	{
		_pendingErrorBody = value;
	}

	[Inject]
	public InfoScreenPresenter ErrorDisplay {
		private get {
			return _errorDisplay;
		}
		set {
			_errorDisplay = value;
		}
	}

	public bool TryShowError()
	{
		// Both connection flags are cleared together. Only the server flag, read before clearing,
		// chooses which message text is shown.
		bool connectionErrorShowing = IsConnectionLost() || IsServerUnavailable();
		if (!connectionErrorShowing) {
			// Short-circuiting stops the chain at the first handler that shows a popup. The result
			// is false when nothing was pending.
			return ShowUpdatePendingError() || ShowPendingMessage() || ShowRenameRequestedError() || ShowPurchaseFailedError();
		}
		_errorShowing = true;
		bool wasServerUnavailable = IsServerUnavailable();
		SetServerUnavailable(false);
		SetConnectionLost(false);
		string caption = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700080056));
		string message = StringTableBase<StringTable>.Instance.GetString((!wasServerUnavailable) ? ResourceStrings.Lookup(-700079740) : ResourceStrings.Lookup(-700079709));
		string closeLabel = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
		GenericErrorData errorData = new GenericErrorData(caption, message, closeLabel, delegate() {
			_errorShowing = false;
		});
		ErrorDisplay.ShowError(errorData);
		return true;
	}

	bool ShowUpdatePendingError()
	{
		if (!IsUpdatePending()) {
			return false;
		}
		_errorShowing = true;
		SetUpdatePending(false);
		GenericErrorData errorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071758)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071767)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), delegate() {
			_errorShowing = false;
		});
		ErrorDisplay.ShowError(errorData);
		return true;
	}

	/// <summary>
	/// Only the body is tested, so the title must be non-null whenever a body is pending. Each
	/// '&amp;' becomes a line break in both texts. Both texts are cleared only by the close
	/// callback.
	/// </summary>
	bool ShowPendingMessage()
	{
		if (string.IsNullOrEmpty(GetPendingErrorBody())) {
			return false;
		}
		_errorShowing = true;
		SetPendingErrorTitle(GetPendingErrorTitle().Replace('&', '\n'));
		SetPendingErrorBody(GetPendingErrorBody().Replace('&', '\n'));
		string closeLabel = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
		GenericErrorData errorData = new GenericErrorData(GetPendingErrorTitle(), GetPendingErrorBody(), closeLabel, delegate() {
			SetPendingErrorTitle(string.Empty);
			SetPendingErrorBody(string.Empty);
			_errorShowing = false;
		});
		ErrorDisplay.ShowError(errorData);
		return true;
	}

	bool ShowRenameRequestedError()
	{
		if (IsRenameRequested()) {
			_errorShowing = true;
			SetRenameRequested(false);
			GenericErrorData errorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700079624)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700079662)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), delegate() {
				_errorShowing = false;
			});
			ErrorDisplay.ShowError(errorData);
			return true;
		}
		return false;
	}

	bool ShowPurchaseFailedError()
	{
		if (IsPurchaseFailed()) {
			_errorShowing = true;
			SetPurchaseFailed(false);
			string option = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
			GenericErrorData errorData = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700079671)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700079826)), option, delegate() {
				_errorShowing = false;
			});
			ErrorDisplay.ShowError(errorData);
			return true;
		}
		return false;
	}

	bool _errorShowing;

	InfoScreenPresenter _errorDisplay;

	/// <summary>
	/// These flags are static, so they can be set without an instance and are shared by every
	/// controller instance.
	/// </summary>
	static bool _connectionLost;

	static bool _serverUnavailable;

	static bool _updatePending;

	static bool _renameRequested;

	static bool _purchaseFailed;

	static string _pendingErrorTitle;

	static string _pendingErrorBody;
}
