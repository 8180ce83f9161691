/*
 * Ticks every added object through the interfaces it implements: Tick each frame, PhysicsTick each
 * physics step, LateTick after the frame's updates and EndOfFrameTick at the end of the frame. A
 * hidden scene object drives it. Objects can be added and removed while a tick runs: a removed
 * one is not ticked again, an added one joins the pass that follows. An exception one object throws
 * is logged and the others are still ticked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Ticker
{
    public class DefaultTicker : ITicker
    {
        public DefaultTicker()
        {
            var host = new GameObject("SveltoTicker");
            host.AddComponent<TickBehaviour>().ticker = this;
        }

        public void Add(ITickableBase tickable)
        {
            if (tickable == null || _live.Add(tickable) == false)
                return;

            if (tickable is ITickable) _ticks.Add(tickable as ITickable);
            if (tickable is IPhysicallyTickable) _physicsTicks.Add(tickable as IPhysicallyTickable);
            if (tickable is ILateTickable) _lateTicks.Add(tickable as ILateTickable);
            if (tickable is IEndOfFrameTickable) _endOfFrameTicks.Add(tickable as IEndOfFrameTickable);
        }

        public void Remove(ITickableBase tickable)
        {
            if (tickable == null || _live.Remove(tickable) == false)
                return;

            if (tickable is ITickable) _ticks.Remove(tickable as ITickable);
            if (tickable is IPhysicallyTickable) _physicsTicks.Remove(tickable as IPhysicallyTickable);
            if (tickable is ILateTickable) _lateTicks.Remove(tickable as ILateTickable);
            if (tickable is IEndOfFrameTickable) _endOfFrameTicks.Remove(tickable as IEndOfFrameTickable);
        }

        internal void Tick(float deltaSec)
        {
            foreach (var tickable in _ticks.ToArray())
                if (_live.Contains(tickable))
                    try { tickable.Tick(deltaSec); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void PhysicsTick(float deltaSec)
        {
            foreach (var tickable in _physicsTicks.ToArray())
                if (_live.Contains(tickable))
                    try { tickable.PhysicsTick(deltaSec); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void LateTick(float deltaSec)
        {
            foreach (var tickable in _lateTicks.ToArray())
                if (_live.Contains(tickable))
                    try { tickable.LateTick(deltaSec); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void EndOfFrameTick(float deltaSec)
        {
            foreach (var tickable in _endOfFrameTicks.ToArray())
                if (_live.Contains(tickable))
                    try { tickable.EndOfFrameTick(deltaSec); } catch (Exception e) { Debug.LogException(e); }
        }

        readonly HashSet<ITickableBase>    _live = new HashSet<ITickableBase>();
        readonly List<ITickable>           _ticks = new List<ITickable>();
        readonly List<IPhysicallyTickable> _physicsTicks = new List<IPhysicallyTickable>();
        readonly List<ILateTickable>       _lateTicks = new List<ILateTickable>();
        readonly List<IEndOfFrameTickable> _endOfFrameTicks = new List<IEndOfFrameTickable>();
    }
}
