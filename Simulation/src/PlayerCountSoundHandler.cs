/*
 * Plays a sound cue whenever the host index reported by the injected event source changes. It
 * subscribes once dependencies are injected and unsubscribes on framework destruction. The cue
 * depends on whether the new host or the previous host is registered as a player. When only the
 * previous host was, the cue also depends on whether at most two players are counted.
 */
using Svelto.Context;
using Svelto.IoC;

internal sealed class PlayerCountSoundHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    public IIntEventSource Axw
    {
        private get; set;
    }

    [Inject]
    public TargetRegistry2 Sf
    {
        private get; set;
    }

    [Inject]
    public TargetRegistry Bjn
    {
        private get; set;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        Axw.AddCountListener(CheckReady);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Axw.RemoveCountListener(CheckReady);
    }

    void CheckReady(int newHost, int previousHost)
    {
        // Repeated reports of the same host play nothing.
        if(newHost != previousHost)
        {
            if(Bjn.IsPlayer(TargetType.Player, newHost))
            {
                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115770), Fabric.EventAction.PlaySound);
            }
            else
                if(Bjn.IsPlayer(TargetType.Player, previousHost))
                {
                    // ReadyToQueueState is true for two or fewer counted players; with 3 players
                    // the other cue plays.
                    if(ReadyToQueueState())
                    {
                        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115921), Fabric.EventAction.PlaySound);
                    }
                    else
                    {
                        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115849), Fabric.EventAction.PlaySound);
                    }
                }
                else
                {
                    Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700115849), Fabric.EventAction.PlaySound);
                }
        }
    }

    bool ReadyToQueueState()
    {
        return !(Sf.CountTargets(TargetType.Player) > 2);
    }
}
