/*
 * Tracks the CubeJet components under a root and switches their functionals off while an alignment
 * rectifier runs and on again when it ends. Setup collects the jets and joins the ticker only if
 * at least one exists. Each Tick drops destroyed jets and counts the active ones. When that count
 * changes, it passes the new count to UpdateActiveCount and reapplies the current flag to every
 * jet.
 */
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed partial class CubeJetGroup : ComponentBase, IComponent, ITickable
{
	public void Setup(UnityEngine.GameObject root, ITicker ticker)
	{
		CubeJet[] componentsInChildren = root.GetComponentsInChildren<CubeJet>();
		if (componentsInChildren.Length == 0)
		{
			return;
		}
		this.jets.AddRange(componentsInChildren);
		ticker.Add(this);
	}

	public void AlignmentRectifierStarted()
	{
		this.functionalsEnabled = false;
		this.ApplyFunctionalsEnabled();
	}

	public void AlignmentRectifierEnded()
	{
		this.functionalsEnabled = true;
		this.ApplyFunctionalsEnabled();
	}

	public void Tick(float deltaTime)
	{
		List<CubeJet> list = this.jets;
		if (missingJetPredicate == null)
		{
			missingJetPredicate = new Predicate<CubeJet>(IsMissing);
		}
		// Unity's overloaded == makes IsMissing true for destroyed jets. The predicate is cached
		// in a static field, so Tick does not allocate a new one each time.
		list.RemoveAll(missingJetPredicate);
		int activeJets = 0;
		for (int i = 0; i < this.jets.Count; i++)
		{
			CubeJet cubeJet = this.jets[i];
			if (cubeJet.gameObject.activeSelf)
			{
				activeJets++;
			}
		}
		if (this.activeCount != activeJets)
		{
			this.UpdateActiveCount(activeJets);
			this.ApplyFunctionalsEnabled();
		}
	}

	private void ApplyFunctionalsEnabled()
	{
		for (int i = 0; i < this.jets.Count; i++)
		{
			CubeJet cubeJet = this.jets[i];
			if (cubeJet != null)
			{
				cubeJet.SetFunctionalsEnabled(this.functionalsEnabled);
			}
		}
	}

	private static bool IsMissing(CubeJet jet)
	{
		return jet == null;
	}

	private int activeCount;

	private static Predicate<CubeJet> missingJetPredicate;

	private List<CubeJet> jets = new List<CubeJet>();

	private bool functionalsEnabled = true;
}
