/*
 * Watches cube nodes that OwnershipService reports as owned by a player target. Through the
 * observable it reports a refill bonus value when their combined active state switches, and zero
 * when none is active. The value comes from the booster stats of the first tracked cube.
 */
using System;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;

internal sealed class RefillBonusEngine : INodeEngine<INode>, IEngine, INodeEngine, ITickable, ITickableBase
{
    public RefillBonusEngine(FloatObservable refillChangedDispatcher)
    {
        this._refillChangedDispatcher = refillChangedDispatcher;
    }

    /// <summary>
    /// Dispatches only when the combined state changes, not on every tick; two cubes going active
    /// in the same tick produce one dispatch.
    /// </summary>
    void ITickable.Tick(float deltaTime)
    {
        bool flag = false;
        for (int i = 0; i < this._activePlayers.Count; i++)
        {
            flag |= this._activePlayers[i].Enabled.active;
        }
        if (this._refillIcon != flag)
        {
            this._refillIcon = flag;
            float obj = 0f;
            if (flag)
            {
                obj = this.CalculateDriillRefillTime();
            }
            this._refillChangedDispatcher.Dispatch(ref obj);
        }
    }

    [Inject]
    internal TargetRegistry OwnershipService { private get; set; }

    [Inject]
    internal BoosterStatsProvider CubeDatabase { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(CubeNode)
        };
    }

    /// <summary>
    /// Nodes are filtered by owner on both Add and Remove, so the list holds only player-owned
    /// cubes. UnorderredRemove does not keep list order, and the OR in Tick does not depend on it.
    /// </summary>
    public void Add(INode node)
    {
        CubeNode cubeNode = node as CubeNode;
        if (this.OwnershipService.IsPlayer(TargetType.Player, cubeNode.PowerModuleOwner.ownerId))
        {
            this._activePlayers.Add(cubeNode);
        }
    }

    public void Remove(INode node)
    {
        CubeNode cubeNode = node as CubeNode;
        if (this.OwnershipService.IsPlayer(TargetType.Player, cubeNode.PowerModuleOwner.ownerId))
        {
            this._activePlayers.UnorderredRemove(cubeNode);
        }
    }

    /// <summary>
    /// Cached after the first nonzero lookup, so a zero rate is looked up again on each activation.
    /// With no tracked cubes, it returns the cached value, zero at first.
    /// </summary>
    private float CalculateDriillRefillTime()
    {
        if (this._driillRefillFraction == 0f && this._activePlayers.Count > 0)
        {
            uint cubeHashCode = this._activePlayers[0].CubeHashCode.cubeHashCode;
            this._driillRefillFraction = this.CubeDatabase.GetBoosterStats(cubeHashCode).refillBonusPerSecond;
        }
        return this._driillRefillFraction;
    }

    private float _driillRefillFraction;

    private FasterList<CubeNode> _activePlayers = new FasterList<CubeNode>();

    private bool _refillIcon;

    private FloatObservable _refillChangedDispatcher;
}
