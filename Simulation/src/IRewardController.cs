/// <summary>
/// The rewards screen's controller: the Pit and single-player reward widgets register with it once
/// their dependencies are injected.
/// </summary>
internal interface IRewardController
{
	IResultPanel RewardsWidget { set; }

	IResultPanel SinglePlayerWidget { set; }
}
