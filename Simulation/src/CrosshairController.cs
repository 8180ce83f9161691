/*
 * Drives a crosshair built from per-state GameObjects and optional recoil sprites. PlayFeedback
 * switches to the hit or kill state and sets a deadline, and Update returns to the default state
 * once that deadline passes. SetState makes only the matching object active. LateUpdate moves each
 * recoil piece by a running average of the spread given to SetSpread, times spreadScale. Register
 * and Unregister add this instance to the shared registry and remove it.
 */
using System.Collections.Generic;
using UnityEngine;

internal partial class CrosshairController
{
	internal CrosshairController(GameObject defaultObject, GameObject hitObject, GameObject killObject, GameObject busyObject, GameObject piecesRoot, CrosshairController2 crosshairRegistry, CrosshairWidget widget, float scale)
	{
		defaultCrosshair = defaultObject;
		hitCrosshair = hitObject;
		killCrosshair = killObject;
		busyCrosshair = busyObject;
		registry = crosshairRegistry;
		spreadScale = scale;
		hitDuration = widget.HitDuration;
		if (piecesRoot != null)
		{
			// Recoil pieces exist only when a root is given here. Without one, LateUpdate still
			// records spread samples but has no pieces to move.
			CollectPieces(piecesRoot);
		}
	}

	/// <summary>
	/// Kill and busy objects stay null, which SetState skips, and recoilPieces stays empty.
	/// </summary>
	internal CrosshairController(GameObject defaultObject, GameObject hitObject, CrosshairController2 crosshairRegistry, CrosshairWidget widget, float scale)
	{
		defaultCrosshair = defaultObject;
		hitCrosshair = hitObject;
		hitDuration = widget.HitDuration;
		spreadScale = scale;
		registry = crosshairRegistry;
	}

	public void SetSpread(float spread)
	{
		currentSpread = spread;
	}

	public bool IsLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	internal virtual void OnReset()
	{
	}

	internal virtual void LateUpdate()
	{
		float averageSpread = GetAverageSpread();
		for (int i = 0; i < recoilPieces.Count; i++)
		{
			ThumbnailSlot piece = recoilPieces[i];
			// Shifts the piece from its stored offset against its anchor's up direction. For
			// example, an average spread of 0.5 with spreadScale 60 shifts it 30 units.
			piece.anchor.localPosition = piece.offset - piece.anchor.up * averageSpread * spreadScale;
		}
	}

	internal void Register()
	{
		registry.AddItem(this);
	}

	internal void Unregister()
	{
		registry.RemoveItem(this);
	}

	/// <summary>
	/// Adds the current spread, trims the queue to the last 8 samples and returns their mean. A
	/// sample is always added first, so Count is at least 1 when dividing.
	/// </summary>
	protected float GetAverageSpread()
	{
		spreadHistory.Enqueue(currentSpread);
		while (spreadHistory.Count > 8)
		{
			spreadHistory.Dequeue();
		}
		float total = 0f;
		using (IEnumerator<float> enumerator = spreadHistory.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				float sample = enumerator.Current;
				total += sample;
			}
		}
		total /= spreadHistory.Count;
		return total;
	}

	internal void CollectPieces(GameObject root)
	{
		int index = 0;
		UISprite[] componentsInChildren = root.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite uisprite in componentsInChildren)
		{
			// Only the sprites at even positions (0, 2, 4…) in GetComponentsInChildren order
			// become pieces, and inactive children are included.
			if ((index & 1) == 0)
			{
				recoilPieces.Add(new ThumbnailSlot(uisprite.transform, uisprite, uisprite.transform.localPosition));
			}
			index++;
		}
	}

	internal virtual void Update()
	{
		if (state == CrosshairState.Hit || state == CrosshairState.Kill)
		{
			if (UnityEngine.Time.time > hitTimeout)
			{
				SetState(CrosshairState.Default);
			}
		}
	}

	public void PlayFeedback(bool killed)
	{
		// Each new hit moves the deadline forward, so hits in quick succession keep the state
		// shown. With a 0.2 s duration, a hit at 10 s reverts at the first Update after 10.2 s.
		hitTimeout = UnityEngine.Time.time + hitDuration;
		if (killed)
		{
			SetState(CrosshairState.Kill);
		}
		else
		{
			SetState(CrosshairState.Hit);
		}
	}

	internal virtual void SetState(CrosshairState newState)
	{
		// A call with the current state does nothing. This includes the enum's default value
		// before any change, which leaves the objects as the scene set them.
		if (state != newState)
		{
			hitCrosshair.SetActive(newState == CrosshairState.Hit);
			defaultCrosshair.SetActive(newState == CrosshairState.Default);
			// Unity's bool test skips kill and busy objects that are null or destroyed.
			if (killCrosshair)
			{
				killCrosshair.SetActive(newState == CrosshairState.Kill);
			}
			if (busyCrosshair)
			{
				busyCrosshair.SetActive(newState == CrosshairState.Machinebusy);
			}
			state = newState;
		}
	}

	protected CrosshairController2 registry;

	protected float hitDuration = 0.2f;

	protected float hitTimeout;

	protected float currentSpread;

	protected float spreadScale = 60f;

	protected List<ThumbnailSlot> recoilPieces = new List<ThumbnailSlot>();

	/// <summary>
	/// The capacity is 9 because the queue holds 9 samples for a moment before trimming.
	/// </summary>
	private Queue<float> spreadHistory = new Queue<float>(9);

	private GameObject defaultCrosshair;

	private GameObject hitCrosshair;

	private GameObject killCrosshair;

	private GameObject busyCrosshair;

	private CrosshairState state;

	private bool locked;
}
