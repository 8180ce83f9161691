using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fabric.Core;
using Svelto.ES.Legacy;
using UnityEngine.EventSystems;

/// <summary>
/// Each frame polls every axis in the active binding table and hands the result to the registered
/// listeners. The active table changes with the cursor mode, the map mode and the battle-stats
/// mode.
/// </summary>
internal sealed class CharacterInputPlugin : IInputPlugin, IComponent
{
    public CharacterInputPlugin(ICursorMode cursorModeSource)
    {
        this.characterInput = new InputCharacterData();
        this.mapMode = MMode.HideMap;
        this.battleStatsMode = BSMode.HideBattleStats;
        this.onCharacterInput = IgnoreInput;
        // Cursor switches use the same rule as SetMode. A free cursor (a screen open) clears all
        // bindings unless the map or the battle stats are pinned open. In that case the pinned
        // table stays active.
        cursorModeSource.OnSwitch += delegate(Mode mode)
        {
            this.cursorMode = mode;
            if (mode == Mode.Lock)
            {
                this.activeBindings = this.freeBindings;
            }
            else if (mode == Mode.LockNoKeyInput)
            {
                this.activeBindings = this.lockedBindings;
            }
            else if (this.mapMode != MMode.ShowMap && this.battleStatsMode != BSMode.ShowBattleStats)
            {
                this.activeBindings = new Dictionary<string, int>();
            }
        };
        // The tables must exist before activeBindings is set. The cursor handler above only stores
        // references to them.
        BuildFreeBindings();
        BuildLockedBindings();
        BuildMapBindings();
        BuildBattleStatsBindings();
        // The plugin starts with the full table, as for the locked cursor that cursorMode's default
        // value is.
        this.activeBindings = this.freeBindings;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void AddInputListener(Action<InputCharacterData> listener)
    {
        this.onCharacterInput = (Action<InputCharacterData>)Delegate.Combine(this.onCharacterInput, listener);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void RemoveInputListener(Action<InputCharacterData> listener)
    {
        this.onCharacterInput = (Action<InputCharacterData>)Delegate.Remove(this.onCharacterInput, listener);
    }

    private void BuildFreeBindings()
    {
        this.freeBindings = new Dictionary<string, int>();
        this.freeBindings.Add(ResourceStrings.Lookup(-700097379), 4);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097394), 5);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097293), 0);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097312), 1);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097325), 2);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097338), 3);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097333), 9);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097475), 10);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097496), 6);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097507), 7);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097522), 8);
        // Several axes can map to the same value. Execute writes them in dictionary order, so the
        // last nonzero axis for that value wins.
        this.freeBindings.Add(ResourceStrings.Lookup(-700097409), 8);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097439), 8);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097456), 11);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097465), 12);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097464), 13);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097096), 15);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097109), 14);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097125), 19);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097035), 20);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097044), 21);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097081), 22);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097220), 23);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097238), 24);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097256), 25);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097162), 26);
        this.freeBindings.Add(ResourceStrings.Lookup(-700097180), 27);
    }

    /// <summary>
    /// A locked cursor with no key input still passes the two axes that map to 4 and 5.
    /// </summary>
    private void BuildLockedBindings()
    {
        this.lockedBindings = new Dictionary<string, int>();
        this.lockedBindings.Add(ResourceStrings.Lookup(-700097379), 4);
        this.lockedBindings.Add(ResourceStrings.Lookup(-700097394), 5);
    }

    private void BuildMapBindings()
    {
        this.mapBindings = new Dictionary<string, int>();
        this.mapBindings.Add(ResourceStrings.Lookup(-700097293), 0);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097312), 1);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097325), 2);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097338), 3);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097096), 15);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097198), 16);
        this.mapBindings.Add(ResourceStrings.Lookup(-700097202), 18);
        this.mapBindings.Add(ResourceStrings.Lookup(-700096839), 17);
    }

    private void BuildBattleStatsBindings()
    {
        this.battleStatsBindings = new Dictionary<string, int>();
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097379), 4);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097394), 5);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097293), 0);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097312), 1);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097325), 2);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097338), 3);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097333), 9);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097475), 10);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097522), 8);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097409), 8);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097439), 8);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097456), 11);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097465), 12);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097464), 13);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097109), 14);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097125), 19);
        this.battleStatsBindings.Add(ResourceStrings.Lookup(-700097035), 20);
    }

    /// <summary>
    /// Hiding the map falls back to the full table only when the cursor is not free. With a free
    /// cursor the current table is kept, so a map table that was active stays active.
    /// </summary>
    private void OnMapModeSwitch(MMode mode)
    {
        this.mapMode = mode;
        if (mode == MMode.ShowMap)
        {
            this.activeBindings = this.mapBindings;
        }
        else if (mode == MMode.HideMap && this.cursorMode != Mode.Free)
        {
            this.activeBindings = this.freeBindings;
        }
    }

    private void OnBattleStatsModeSwitch(BSMode mode)
    {
        this.battleStatsMode = mode;
        if (mode == BSMode.ShowBattleStats)
        {
            this.activeBindings = this.battleStatsBindings;
        }
        else if (mode == BSMode.HideBattleStats && this.cursorMode != Mode.Free)
        {
            this.activeBindings = this.freeBindings;
        }
    }

    /// <summary>
    /// A new mode overwrites whatever table a map or battle-stats switch selected earlier.
    /// </summary>
    public void SetMode(Mode mode)
    {
        this.cursorMode = mode;
        if (mode == Mode.Lock)
        {
            this.activeBindings = this.freeBindings;
        }
        else if (mode == Mode.LockNoKeyInput)
        {
            this.activeBindings = this.lockedBindings;
        }
        else if (this.mapMode != MMode.ShowMap && this.battleStatsMode != BSMode.ShowBattleStats)
        {
            this.activeBindings = new Dictionary<string, int>();
        }
    }

    /// <summary>
    /// A component takes the first interface it matches. One that is both an InputComponentBase and
    /// a mode source only gets the input listener.
    /// </summary>
    public void RegisterComponent(IInputComponent component)
    {
        if (component is InputComponentBase)
        {
            this.onCharacterInput = (Action<InputCharacterData>)Delegate.Combine(this.onCharacterInput, new Action<InputCharacterData>((component as InputComponentBase).HandleCharacterInput));
        }
        else if (component is IMapModeSource)
        {
            (component as IMapModeSource).OnSwitch += this.OnMapModeSwitch;
        }
        else if (component is IBattleStatsSource)
        {
            (component as IBattleStatsSource).OnSwitch += this.OnBattleStatsModeSwitch;
        }
    }

    public void UnregisterComponent(IInputComponent component)
    {
        if (component is InputComponentBase)
        {
            // Delegate.Remove matches on target and method, so a new delegate built from the same
            // component removes the one added at registration.
            this.onCharacterInput = (Action<InputCharacterData>)Delegate.Remove(this.onCharacterInput, new Action<InputCharacterData>((component as InputComponentBase).HandleCharacterInput));
        }
        else if (component is IMapModeSource)
        {
            (component as IMapModeSource).OnSwitch -= this.OnMapModeSwitch;
        }
        else if (component is IBattleStatsSource)
        {
            (component as IBattleStatsSource).OnSwitch -= this.OnBattleStatsModeSwitch;
        }
    }

    public void Execute()
    {
        // Reset comes first so axes that fell back to zero since the last frame do not keep their
        // old values. Only nonzero axes are written after that.
        this.characterInput.Reset();
        using (Dictionary<string, int>.Enumerator enumerator = this.activeBindings.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, int> current = enumerator.Current;
                float num = PlayerInput.GetInstance().GetAxis(current.Key);
                if (num != 0f)
                {
                    this.characterInput.Set((CharacterInputAxis)current.Value, num);
                }
            }
        }
        // This call needs no null check, because the constructor seeds the delegate with
        // IgnoreInput. If every listener is removed, however, Delegate.Remove returns null and
        // this call would throw.
        this.onCharacterInput(this.characterInput);
    }

    private static void IgnoreInput(InputCharacterData input)
    {
    }

    private InputCharacterData characterInput;

    private Dictionary<string, int> activeBindings;

    private Dictionary<string, int> freeBindings;

    private Dictionary<string, int> lockedBindings;

    private Dictionary<string, int> mapBindings;

    private Dictionary<string, int> battleStatsBindings;

    private Mode cursorMode;

    private MMode mapMode;

    private BSMode battleStatsMode;

    private Action<InputCharacterData> onCharacterInput;
}
