using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Mothership;
using Mothership.Garage.Thumbnail;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class GetPlayerStatsRequest2 : MessageServiceRequest, IAnswerOnComplete<CounterSet>, CollectEarningsRequest, IServiceRequest, IAbstractTask, ITask
{

	private bool m_isDone;

	private float m_progress;

	private event Action<bool> m_onComplete;

	public bool isDone
	{
		get
		{
			return this.m_isDone;
		}
	}

	private void SetIsDone(bool done)
	{
		this.m_isDone = done;
	}

	public float progress
	{
		get
		{
			return this.m_progress;
		}
	}

	private void SetProgress(float value)
	{
		this.m_progress = value;
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		this.m_onComplete += action;
		return this;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<CounterSet> answer)
	{
		// The answer is kept in this field, and the success action reads it back from here.
		this.failureAnswer = answer;
		return this;
	}

	protected override PlayerEvriVex.Message BuildRequest()
	{
		PlayerEvriVex.Message result = PlayerEvriVex.Message.Create("KingOfTheHillScoreQ", new object[0]);
		return result;
	}

	protected override void ProcessResponse(PlayerEvriVex.Message message)
	{
		uint index = 0u;
		CounterSet response = new CounterSet();
		// The four counters are read in a fixed order, starting at index 0 of the message.
		response.Primary = message.GetUInt(index++);
		response.Secondary = message.GetUInt(index++);
		response.Tertiary = message.GetUInt(index++);
		response.Quaternary = message.GetUInt(index++);
		// The answer is stored as an action for later, so completion is marked and listeners are
		// called only when the base class runs it.
		this.successAction = delegate
		{
			IServiceAnswer<CounterSet> serviceAnswer = this.failureAnswer as IServiceAnswer<CounterSet>;
			this.SetIsDone(true);
			this.SetProgress(1f);
			bool hasSucceed = serviceAnswer != null && serviceAnswer.succeed != null;
			if (hasSucceed)
			{
				serviceAnswer.succeed(response);
			}
			bool hasListeners = this.m_onComplete != null;
			if (hasListeners)
			{
				this.m_onComplete(true);
			}
		};
	}

	public GetPlayerStatsRequest2() : base("FIXED", "KingOfTheHillScoreQ")
	{
	}
}
