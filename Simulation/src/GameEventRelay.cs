using System;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Forwards player-info, event-args and owner-changed signals from injected sources to its own
/// listener lists.
/// </summary>
internal sealed class GameEventRelay : IDependencyAware, IIntEventSource, IWaitForFrameworkDestruction
{
	private Action<int> _onLevel;
	private Action<int, string> _onName;
	private Action<int, int> _onCount;

	/// <summary>
	/// Empty delegates let the handlers below raise events without checking for null.
	/// </summary>
	public GameEventRelay()
	{
		_onLevel = level => { };
		_onName = (id, name) => { };
		_onCount = (first, second) => { };
	}

	[Inject]
	public EntityEventHub PairSource { private get; set; }

	[Inject]
	public EventBus MessageBus { private get; set; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddLevelListener(Action<int> listener)
	{
		_onLevel += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveLevelListener(Action<int> listener)
	{
		_onLevel -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddNameListener(Action<int, string> listener)
	{
		_onName += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveNameListener(Action<int, string> listener)
	{
		_onName -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCountListener(Action<int, int> listener)
	{
		_onCount += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCountListener(Action<int, int> listener)
	{
		_onCount -= listener;
	}

	/// <summary>
	/// Subscriptions are made only after injection, because PairSource and MessageBus are null
	/// until then.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		PairSource.SubscribeOwnerChanged(OnOwnerChanged);
		MessageBus.AddPlayerInfoListener(OnPlayerInfo);
		MessageBus.AddEventArgsListener(OnEventArgs);
	}

	/// <summary>
	/// These must mirror the subscriptions made in OnDependenciesInjected, so the sources keep no
	/// references after teardown.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		PairSource.UnsubscribeOwnerChanged(OnOwnerChanged);
		MessageBus.RemovePlayerInfoListener(OnPlayerInfo);
		MessageBus.RemoveEventArgsListener(OnEventArgs);
	}

	public void UpdateCount(int first, int second)
	{
	}

	private void OnPlayerInfo(PlayerInfo info)
	{
		// The level listeners receive info.playerId as their argument.
		_onLevel(info.playerId);
	}

	private void OnEventArgs(BaseEventArgs args)
	{
		_onName(args.playerId, args.playerName);
	}

	private void OnOwnerChanged(int first, int second)
	{
		_onCount(first, second);
	}
}
