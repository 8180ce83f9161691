/*
 * Attaches and detaches one fixed set of instance handlers on a GameEventHub. BindPrimary adds
 * listeners for the simple, position, index, target and finished events, and BindSecondary removes
 * the same five method groups.
 */
using System;
using UnityEngine;

internal sealed class ActionBinder
{
	public void BindPrimary(GameEventHub z)
	{
		z.AddSimpleListener((Action)(this.OnSimpleEvent));
		z.AddPositionListener((Action<Vector3>)(this.OnPositionEvent));
		z.AddIndexListener((Action<int>)(this.OnIndexEvent));
		z.AddTargetListener((Action<Vector3>)(this.OnTargetEvent));
		z.AddFinishedListener((Action)(this.OnFinishedEvent));
	}

	/// <summary>
	/// Removal matches each delegate by this instance and method, so BindSecondary only undoes
	/// BindPrimary when it is given the same hub and the same ActionBinder instance.
	/// </summary>
	public void BindSecondary(GameEventHub z)
	{
		z.RemoveSimpleListener((Action)(this.OnSimpleEvent));
		z.RemovePositionListener((Action<Vector3>)(this.OnPositionEvent));
		z.RemoveIndexListener((Action<int>)(this.OnIndexEvent));
		z.RemoveTargetListener((Action<Vector3>)(this.OnTargetEvent));
		z.RemoveFinishedListener((Action)(this.OnFinishedEvent));
	}

	private void OnSimpleEvent()
	{
	}

	private void OnPositionEvent(Vector3 position)
	{
	}

	private void OnIndexEvent(int index)
	{
	}

	private void OnTargetEvent(Vector3 target)
	{
	}

	private void OnFinishedEvent()
	{
	}
}
