using System;

namespace Simulation
{
    /// <summary>
    /// Observer of the local player leaving the battle, handed to the run-time data collector.
    /// </summary>
    public sealed class BattleLeftEventObserver
    {
        Action _actions;

        public void AddAction(Action action)
        {
            _actions += action;
        }

        public void RemoveAction(Action action)
        {
            _actions -= action;
        }
    }
}
