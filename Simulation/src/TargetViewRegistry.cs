using System.Collections.Generic;

internal sealed class TargetViewRegistry
{
    private Dictionary<TargetType, Dictionary<int, IWorldGrid>> viewsByTarget = new Dictionary<TargetType, Dictionary<int, IWorldGrid>>(new TargetTypeComparer());

    public void RegisterView(TargetType type, int targetId, IWorldGrid view)
    {
        if (!this.viewsByTarget.ContainsKey(type))
        {
            this.viewsByTarget[type] = new Dictionary<int, IWorldGrid>();
        }
        this.viewsByTarget[type][targetId] = view;
    }

    public void UnregisterView(TargetType type, int targetId)
    {
        this.viewsByTarget[type].Remove(targetId);
    }

    public IWorldGrid GetView(TargetType type, int targetId)
    {
        return this.viewsByTarget[type][targetId];
    }

    public bool HasView(TargetType type, int targetId)
    {
        return this.viewsByTarget[type].ContainsKey(targetId);
    }
}
