/*
 * Builds a clock-cycle award payload from the injected level data and sends it as an
 * AwardedClockCyclesConfirmed network event. Inject must run before Execute, since Execute reads
 * the stored level data.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class AwardClockCyclesCommand : IInjectableCommand<object>
{
  [Inject]
  internal NetworkEventDispatcher3 NetworkEvents { private get; set; }

  [Inject]
  internal AbilityService AwardCalculator { private get; set; }

  LevelData levelData = null;

  public ICommand Inject(object parameters)
  {
    levelData = parameters as LevelData;
    return this;
  }

  public void Execute()
  {
    ClockCyclesAwardPayload data = new ClockCyclesAwardPayload(
      levelData.GetLevel(),
      AwardCalculator.GetAwardedClockCycles(levelData.GetLevel()) + levelData.GetScale()
    );

    NetworkEvents.SendEventToPlayer(global::NetworkEvents.NetworkEvent.AwardedClockCyclesConfirmed,
        levelData.GetLevel(),
        data);
  }
}
