using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Holds typed listener lists. Each one starts with an empty delegate, so every Raise method can be
/// called without a null check.
/// </summary>
internal sealed class GameEventHub
{
	private Action _onSimple;
	private Action<Vector3> _onPosition;
	private Action<int> _onIndex;
	private Action<Vector3> _onTarget;
	private Action _onFinished;
	private Action<int, int> _onPair;

	public GameEventHub()
	{
		_onSimple = () => { };
		_onPosition = position => { };
		_onIndex = index => { };
		_onTarget = target => { };
		_onFinished = () => { };
		_onPair = (first, second) => { };
	}

	/// <summary>
	/// Adding and removing listeners lock the instance. Raising does not lock; it reads whatever
	/// delegate is current at that moment.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSimpleListener(Action listener)
	{
		_onSimple += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSimpleListener(Action listener)
	{
		_onSimple -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPositionListener(Action<Vector3> listener)
	{
		_onPosition += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePositionListener(Action<Vector3> listener)
	{
		_onPosition -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddIndexListener(Action<int> listener)
	{
		_onIndex += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveIndexListener(Action<int> listener)
	{
		_onIndex -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddTargetListener(Action<Vector3> listener)
	{
		_onTarget += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveTargetListener(Action<Vector3> listener)
	{
		_onTarget -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFinishedListener(Action listener)
	{
		_onFinished += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFinishedListener(Action listener)
	{
		_onFinished -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPairListener(Action<int, int> listener)
	{
		_onPair += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePairListener(Action<int, int> listener)
	{
		_onPair -= listener;
	}

	public void RaiseSimple()
	{
		_onSimple();
	}

	public void RaisePosition(Vector3 position)
	{
		_onPosition(position);
	}

	public void RaiseIndex(int index)
	{
		_onIndex(index);
	}

	public void RaiseTarget(Vector3 target)
	{
		_onTarget(target);
	}

	public void RaiseFinished()
	{
		_onFinished();
	}

	public void RaisePair(int first, int second)
	{
		// RaisePair calls the finished listeners first, then the pair listeners with the same
		// arguments.
		_onFinished();
		_onPair(first, second);
	}
}
