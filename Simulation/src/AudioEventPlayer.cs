/*
 * Picks audio event names for game events, lane combat and level changes by team and state, then
 * either runs them through a ServerStringCommand built by the injected command factory or posts
 * them straight to Fabric's event manager. The factory must be injected before PlayEventByCode or
 * PlayCombatEvent runs; PostLevelEvent does not use it.
 */
using Svelto.IoC;

internal sealed class AudioEventPlayer
{
    private CommandFactory2 container;

    [Inject]
    internal CommandFactory2 Container
    {
        private get { return container; }
        set { container = value; }
    }

    internal void PlayEventByCode(int eventCode, bool isOwnTeam)
    {
        // Only event code 2 plays anything; every other code returns silently, and the team flag
        // selects between two game-event values.
        if (eventCode == 2)
        {
            AudioFabricGameEvents gameEvent = (AudioFabricGameEvents)(isOwnTeam ? 49 : 56);
            Container.Build<ServerStringCommand>().Inject(AudioFabricEvent.Name(gameEvent)).Execute();
        }
    }

    internal void PlayCombatEvent(int lane, bool isOwnTeam, bool isFinished)
    {
        // This default stays in effect when lane matches none of the three LayerPosition cases;
        // otherwise each lane picks one of four indices by team and by whether the fight is
        // finished.
        int eventIndex = (int)AudioFabricGameEvents.ETFTEnemyCapturedVO;
        switch ((LayerPosition)lane)
        {
            case LayerPosition.top:
                if (isOwnTeam)
                    eventIndex = isFinished ? 91 : 88;
                else
                    eventIndex = isFinished ? 42 : 34;
                break;
            case LayerPosition.mid:
                if (isOwnTeam)
                    eventIndex = isFinished ? 93 : 89;
                else
                    eventIndex = isFinished ? 43 : 35;
                break;
            case LayerPosition.bot:
                if (isOwnTeam)
                    eventIndex = isFinished ? 92 : 90;
                else
                    eventIndex = isFinished ? 44 : 36;
                break;
        }
        // Combat cues go through a ServerStringCommand, unlike PostLevelEvent, which posts to
        // Fabric directly.
        Container.Build<ServerStringCommand>().Inject(AudioFabricEvent.StringEvents[eventIndex]).Execute();
    }

    internal void PostLevelEvent(int level, bool isOwnTeam)
    {
        int eventIndex;
        // Levels other than 1, 2 and 3 match no case and post nothing.
        switch (level)
        {
            case 1:
                eventIndex = isOwnTeam ? 46 : 51;
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[eventIndex], Fabric.EventAction.PlaySound);
                break;
            case 2:
                eventIndex = isOwnTeam ? 50 : 53;
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[eventIndex], Fabric.EventAction.PlaySound);
                break;
            case 3:
                eventIndex = isOwnTeam ? 51 : 46;
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[eventIndex], Fabric.EventAction.PlaySound);
                break;
        }
    }
}
