/*
 * Takes an amount from the injected heal event, scales it when the bonus service reports a
 * finished purchase, and tracks it. It then asks a cached-data request for the current user's
 * entry and tracks that entry's value against the score.
 */
using System;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class ScoreSubmitCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
	HealCubesEventArgs healEvent;

	[Svelto.IoC.Inject]
	internal BonusModifierService TimeService { private get; set;}
	[Svelto.IoC.Inject]
	internal LocalServiceFactory ScoreService { private get; set;}

	public ICommand Inject(object data)
	{
		healEvent = data as HealCubesEventArgs;
		return this;
	}

	public void Execute()
	{
		uint score = healEvent.GetAmount();
		if(TimeService.DidPurchaseFinish())
		{
			// GetCost acts as a percentage: a cost of 25 gives a multiplier of 1.25, so a score of
			// 200 becomes 250 after rounding.
			float multiplier = 1f + TimeService.GetCost() * 0.01f;
			score = (uint)Mathf.Round((float)score * multiplier);
		}
		AnalyticsTracker.TrackLevelReached(score);
		ICachedDataRequest serviceRequest = ((IServiceRequestFactory)ScoreService).Create<ICachedDataRequest>();
		serviceRequest.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<string, AssetHandle>>(levels =>
		{
			// Entries are looked up by the user name converted to upper case.
			uint value = levels[ServiceLocator.GetInstance().GetUserName().ToUpper()].piu;
			// DidPurchaseFinish is read again when the answer arrives, rather than reusing the
			// result checked above.
			AnalyticsTracker.TrackSettingChange(score, value, TimeService.DidPurchaseFinish());
        }));
		serviceRequest.Execute();
	}
}
