using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class SecondsElapsedTicker : IWaitForFrameworkDestruction
{

	private int m_elapsedSeconds;

	private ITaskRoutine m_tickRoutine;

	private IServiceRequestFactory m_requestFactory;

	/// <summary>
	/// The empty default keeps the tick call safe when no listener is attached.
	/// </summary>
	private Action<int> m_onTick = delegate(int seconds)
	{
	};

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.m_requestFactory;
		}
		set
		{
			this.m_requestFactory = value;
		}
	}

	public void StartTicking()
	{
		bool isRunning = this.m_tickRoutine != null;
		if (isRunning)
		{
			// Restarting stops the old routine first so two counters never run at once, but the
			// stored elapsed value is not reset here.
			this.m_tickRoutine.Stop();
		}
		this.m_tickRoutine = TaskRunner.Instance.AllocateNewTask().Start(this.CountSeconds(), true);
	}

	public int GetElapsedSeconds()
	{
		return this.m_elapsedSeconds;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddTickListener(Action<int> listener)
	{
		this.m_onTick += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveTickListener(Action<int> listener)
	{
		this.m_onTick -= listener;
	}

	public void StopTicking()
	{
		bool isRunning = this.m_tickRoutine != null;
		if (isRunning)
		{
			this.m_tickRoutine.Stop();
			this.m_tickRoutine = null;
			// Stopping sends a 0 tick so listeners can reset; it does nothing if ticking was never
			// started.
			this.m_onTick(0);
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.StopTicking();
	}

	private IEnumerator CountSeconds()
	{
		DateTime startTime = DateTime.UtcNow;
		while (true)
		{
			// Time is measured from wall-clock UTC, not frame time, so it keeps running while the
			// game is paused.
			float elapsed = (float)(DateTime.UtcNow - startTime).TotalSeconds;
			int secondsTick = Mathf.FloorToInt(elapsed);
			// The first-second check fires on every frame while zero, so listeners repeatedly
			// receive 0 until one full second has passed.
			bool changed = secondsTick != this.m_elapsedSeconds || this.m_elapsedSeconds == 0;
			if (changed)
			{
				this.m_onTick(secondsTick);
				this.m_elapsedSeconds = secondsTick;
			}
			yield return null;
		}
	}
}
