/*
 * Drives sound events from effect notifications for every machine known to MachineRegistry, using
 * one set of handlers for the current machine and another for all the others. Subscriptions are
 * made once dependencies are injected. They are removed when the injected Lifecycle source fires
 * or when the framework is destroyed, and the Lifecycle path also stops the sounds this class
 * plays. A shared count of started-but-not-ended effects decides whether a looping music event
 * plays. Two countdown fields limit trigger sounds to one per two seconds for each side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;

internal sealed class EventSequencer : IDependencyAware, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Started effects minus ended ones, summed over own and enemy machines, and read by
	/// UpdateMusicState.
	/// </summary>
	private int m_referenceCount;

	/// <summary>
	/// Records whether the music event has been started, so play and stop are each posted only when
	/// the state changes.
	/// </summary>
	private bool m_musicPlaying;

	/// <summary>
	/// Seconds left before another own trigger sound may play; 0 or below means ready.
	/// </summary>
	private float m_firstCoolDown;

	/// <summary>
	/// The same countdown, for enemy trigger sounds.
	/// </summary>
	private float m_secondCoolDown;

	private TargetViewRegistry configProvider;

	private EffectService eventRegistry;

	private BoolEventSource lifecycle;

	void IDependencyAware.OnDependenciesInjected()
	{
		this.SubscribeToEvents();
		this.Lifecycle.AddListener(new Action<bool>(this.OnComplete));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.UnsubscribeFromEvents();
		this.Lifecycle.RemoveListener(new Action<bool>(this.OnComplete));
	}

	[Inject]
	public TargetViewRegistry ConfigProvider
	{
		private get
		{
			return this.configProvider;
		}
		set
		{
			this.configProvider = value;
		}
	}

	[Inject]
	public EffectService EventRegistry
	{
		private get
		{
			return this.eventRegistry;
		}
		set
		{
			this.eventRegistry = value;
		}
	}

	[Inject]
	public BoolEventSource Lifecycle
	{
		get
		{
			return this.lifecycle;
		}
		set
		{
			this.lifecycle = value;
		}
	}

	/// <summary>
	/// Runs when Lifecycle fires. It drops every effect subscription and posts StopSound for the
	/// events this class plays, including the music event.
	/// </summary>
	private void OnComplete(bool result)
	{
		this.UnsubscribeFromEvents();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156379), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156291), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155982), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155915), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156107), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156151), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156086), EventAction.StopSound);
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156086), EventAction.StopSound);
	}

	private void SubscribeToEvents()
	{
		// Which handler set a machine id gets depends on whether it equals the current machine id
		// at the moment of subscribing.
		int currentMachineId = MachineRegistry.GetCurrentMachineId();
		HashSet<int> machineIds = MachineRegistry.GetUniqueIds();
		HashSet<int>.Enumerator enumerator = machineIds.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				if (current == currentMachineId)
				{
					this.EventRegistry.SubscribeStarted(current, new EffectService.StartedHandler(this.OnOwnEffectStarted));
					this.EventRegistry.SubscribeEnded(current, new EffectService.EndedHandler(this.OnOwnEffectEnded));
					this.EventRegistry.SubscribeRefreshed(current, new EffectService.RefreshedHandler(this.OnOwnEffectRefreshed));
					this.EventRegistry.SubscribeWarning(current, new EffectService.WarningHandler(this.OnOwnEffectWarning));
					this.EventRegistry.SubscribeTriggered(current, new EffectService.TriggeredHandler(this.OnOwnEffectTriggered));
				}
				else
				{
					this.EventRegistry.SubscribeStarted(current, new EffectService.StartedHandler(this.OnEnemyEffectStarted));
					this.EventRegistry.SubscribeEnded(current, new EffectService.EndedHandler(this.OnEnemyEffectEnded));
					this.EventRegistry.SubscribeRefreshed(current, new EffectService.RefreshedHandler(this.OnEnemyEffectRefreshed));
					this.EventRegistry.SubscribeWarning(current, new EffectService.WarningHandler(this.OnEnemyEffectWarning));
					this.EventRegistry.SubscribeTriggered(current, new EffectService.TriggeredHandler(this.OnEnemyEffectTriggered));
				}
			}
		}
		finally
		{
			((IDisposable)enumerator).Dispose();
		}
	}

	private void UnsubscribeFromEvents()
	{
		// Ids and the current machine are read again from MachineRegistry, so each handler is
		// removed from the id it was added to only if both values are unchanged since
		// SubscribeToEvents.
		int currentMachineId = MachineRegistry.GetCurrentMachineId();
		HashSet<int> machineIds = MachineRegistry.GetUniqueIds();
		HashSet<int>.Enumerator enumerator = machineIds.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				if (current == currentMachineId)
				{
					this.EventRegistry.UnsubscribeStarted(current, new EffectService.StartedHandler(this.OnOwnEffectStarted));
					this.EventRegistry.UnsubscribeEnded(current, new EffectService.EndedHandler(this.OnOwnEffectEnded));
					this.EventRegistry.UnsubscribeRefreshed(current, new EffectService.RefreshedHandler(this.OnOwnEffectRefreshed));
					this.EventRegistry.UnsubscribeWarning(current, new EffectService.WarningHandler(this.OnOwnEffectWarning));
					this.EventRegistry.UnsubscribeTriggered(current, new EffectService.TriggeredHandler(this.OnOwnEffectTriggered));
				}
				else
				{
					this.EventRegistry.UnsubscribeStarted(current, new EffectService.StartedHandler(this.OnEnemyEffectStarted));
					this.EventRegistry.UnsubscribeEnded(current, new EffectService.EndedHandler(this.OnEnemyEffectEnded));
					this.EventRegistry.UnsubscribeRefreshed(current, new EffectService.RefreshedHandler(this.OnEnemyEffectRefreshed));
					this.EventRegistry.UnsubscribeWarning(current, new EffectService.WarningHandler(this.OnEnemyEffectWarning));
					this.EventRegistry.UnsubscribeTriggered(current, new EffectService.TriggeredHandler(this.OnEnemyEffectTriggered));
				}
			}
		}
		finally
		{
			((IDisposable)enumerator).Dispose();
		}
	}

	private void OnOwnEffectTriggered()
	{
		// The sound plays only when the countdown has run out, and the coroutine then restarts it
		// at 2 seconds. Triggers at 0 s and 1 s therefore give one sound, and a trigger at 2.1 s
		// plays again.
		if (this.m_firstCoolDown <= 0f)
		{
			TaskRunner.Instance.Run(this.RunFirstCoolDown(), true);
			EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156379), EventAction.PlaySound);
		}
	}

	private IEnumerator RunFirstCoolDown()
	{
		this.m_firstCoolDown = 2f;
		// Subtracts each frame's delta time and yields until the result drops to zero or below,
		// leaving the field at that value.
		while ((this.m_firstCoolDown -= UnityEngine.Time.deltaTime) > 0f)
		{
			yield return null;
		}
	}

	private void OnEnemyEffectTriggered()
	{
		if (this.m_secondCoolDown <= 0f)
		{
			TaskRunner.Instance.Run(this.RunSecondCoolDown(), true);
			EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156291), EventAction.PlaySound);
		}
	}

	private IEnumerator RunSecondCoolDown()
	{
		this.m_secondCoolDown = 2f;
		while ((this.m_secondCoolDown -= UnityEngine.Time.deltaTime) > 0f)
		{
			yield return null;
		}
	}

	private void OnOwnEffectStarted()
	{
		// Each start raises the count, and the first rise above zero starts the music.
		this.m_referenceCount++;
		this.UpdateMusicState();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155982), EventAction.PlaySound);
	}

	private void OnEnemyEffectStarted()
	{
		this.m_referenceCount++;
		this.UpdateMusicState();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155915), EventAction.PlaySound);
	}

	private void OnOwnEffectEnded()
	{
		// Each end lowers the count, and reaching zero or below stops the music. Ending an own
		// effect posts the same event as an own trigger.
		this.m_referenceCount--;
		this.UpdateMusicState();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156379), EventAction.PlaySound);
	}

	private void OnEnemyEffectEnded()
	{
		this.m_referenceCount--;
		this.UpdateMusicState();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156291), EventAction.PlaySound);
	}

	private void OnOwnEffectRefreshed()
	{
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155982), EventAction.PlaySound);
	}

	private void OnEnemyEffectRefreshed()
	{
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155915), EventAction.PlaySound);
	}

	private void OnOwnEffectWarning()
	{
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156107), EventAction.PlaySound);
	}

	private void OnEnemyEffectWarning()
	{
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156151), EventAction.PlaySound);
	}

	/// <summary>
	/// For example, two effects start (count 2, music posted once), one ends (count 1, music keeps
	/// playing), then the other ends (count 0, music stopped).
	/// </summary>
	private void UpdateMusicState()
	{
		if (this.m_referenceCount > 0)
		{
			if (!this.m_musicPlaying)
			{
				EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156086), EventAction.PlaySound);
				this.m_musicPlaying = true;
			}
		}
		else if (this.m_musicPlaying)
		{
			EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700156086), EventAction.StopSound);
			this.m_musicPlaying = false;
		}
	}
}
