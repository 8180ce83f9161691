/*
 * Lets the local player switch weapons and modules with input axes chosen by slot. Weapon and
 * module nodes belonging to the player create one switch group per subcategory, placed at the slot
 * the current weapon order gives and bound to the axis derived from that slot. Once the number of
 * groups equals the order's weapon count, switching is enabled and the first real weapon is
 * selected. After that, a rising edge on an axis selects its group, and destroyed or re-enabled
 * signals flag groups and notify the module state service. The weapon order must be loaded before
 * any node registers.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;

sealed class WeaponSwitchEngine : INodeEngine<INode>, InputComponentBase, IDependencyAware, IInputComponent, IWaitForFrameworkDestruction
{
    WeaponOrder      _weaponOrder;
    WeaponDestroyedSignal          _weaponDestroyedObservable;
    WeaponSubCategoryObserver            _weaponEnabledObservable;

    /// <summary>
    /// Maps each input axis to a switch group, with one entry per registered group, so its count is
    /// compared with the order's weapon count.
    /// </summary>
    readonly Dictionary<CharacterInputAxis, WeaponSwitchGroup>  _axisWeaponButtonMapping = new Dictionary<CharacterInputAxis, WeaponSwitchGroup>(5, new CharacterInputAxisComparer());
    /// <summary>
    /// Last seen state per axis, 0 or 1, used to act only on the rising edge of a press.
    /// </summary>
    readonly Dictionary<CharacterInputAxis, float>               _axisStatusMapping       = new Dictionary<CharacterInputAxis, float>(5, new CharacterInputAxisComparer());

    /// <summary>
    /// One switch group per subcategory, shared by all nodes of that subcategory.
    /// </summary>
    readonly Dictionary<WeaponSubCategory, WeaponSwitchGroup> _weaponSubCategoryWeaponButtonCommonMapping = new Dictionary<WeaponSubCategory, WeaponSwitchGroup>(48);

    /// <summary>
    /// Gates only the destroyed sound. It is true at start, cleared when the player's machine is
    /// removed, and set again when the player is ready.
    /// </summary>
    bool _initialized = true;

    System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder();

    /// <summary>
    /// Set once every weapon in the order has a group. After that, new nodes only notify the state
    /// service instead of registering.
    /// </summary>
    bool _isSwitchEnabled;
    /// <summary>
    /// False only while SelectWeapon is switching, so CanSwitch fails during that time.
    /// </summary>
    bool _isSelectionReady;

    WeaponSwitchGroup _selectedWeaponButton;
    
    WeaponSelectionData _weaponSelectionData = new WeaponSelectionData();
    WeaponSelectCommand _weaponSelectCommand;

    [Inject]
    internal AudioService WeaponHudService { private get; set; }

    [Inject]
    internal ModuleStateController WeaponStateService { private get; set; }

    [Inject]
    internal EventBus PlayerStateService { private get; set; }

    [Inject]
    internal WeaponSubCategoryUtility SpriteProvider { private get; set; }

    [Inject]
    internal ApplicationEvents ApplicationEvents { private get; set; }

    [Inject]
    internal TargetRegistry TargetFilter { private get; set; }

    [Inject]
    internal ModuleEvents ModuleSwitcher { private get; set; }

    [Inject]
    internal CommandFactory2 CommandFactory { private get; set; }

    [Inject]
    internal EntityEventHub MachineEvents { private get; set; }

    public WeaponSwitchEngine(WeaponDestroyedSignal weaponDestroyedObservable, WeaponSubCategoryObserver weaponEnabledObservable)
    {
        _weaponDestroyedObservable = weaponDestroyedObservable;
        _weaponEnabledObservable = weaponEnabledObservable;
        weaponDestroyedObservable.AddAction(OnWeaponDestroyed);
        weaponEnabledObservable.AddAction(OnWeaponEnabled);
    }

    public void OnDependenciesInjected()
    {
        ApplicationEvents.Subscribe(ReloadWeaponOrder);
        MachineEvents.SubscribeEntityRemoved(OnMachineRemoved);
        PlayerStateService.SubscribePlayerReady(OnPlayerReady);

        // Built once and reused for every selection, together with the shared
        // _weaponSelectionData.
        _weaponSelectCommand = CommandFactory.Build<WeaponSelectCommand>();
    }

    public void OnFrameworkDestroyed()
    {
        ApplicationEvents.Unsubscribe(ReloadWeaponOrder);
        MachineEvents.UnsubscribeEntityRemoved(OnMachineRemoved);
        PlayerStateService.UnsubscribePlayerReady(OnPlayerReady);
        _weaponDestroyedObservable.RemoveAction(OnWeaponDestroyed);
        _weaponEnabledObservable.RemoveAction(OnWeaponEnabled);
    }

    void OnPlayerReady(PlayerInfo playerInfo)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, playerInfo.playerId))
        {
            _initialized = true;
        }
    }

    void OnMachineRemoved(int machineId)
    {
        if (TargetFilter.IsPlayer(TargetType.Player, machineId))
        {
            _initialized = false;
        }
    }

    /// <summary>
    /// Must run before nodes register, since registration reads slots from _weaponOrder.
    /// </summary>
    void ReloadWeaponOrder()
    {
        _weaponOrder = MachineRegistry.GetCurrentWeaponOrder();
    }

    public void HandleCharacterInput(InputCharacterData inputData)
    {
        if (!_isSwitchEnabled)
        {
            return;
        }

        // Acts on at most one rising edge per call and then breaks out, so axes after it keep
        // their old state for this call. Example: if two axes are pressed together from rest, the
        // first one enumerated selects now, and the other still reads 0 and selects on the next
        // call.
        using (var enumerator = _axisWeaponButtonMapping.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var currentButton = enumerator.Current.Key;
                var currentValue = inputData.data[(int) currentButton];
                currentValue = currentValue > 0 ? 1 : 0;

                if (currentValue > 0 && currentValue != _axisStatusMapping[currentButton])
                {
                    var selectedButton = _axisWeaponButtonMapping[currentButton];
                    SelectWeapon(selectedButton.SubCategory);

                    _axisStatusMapping[currentButton] = currentValue;
                    break;
                }

                _axisStatusMapping[currentButton] = currentValue;
            }
        }
    }

    public System.Type[] AcceptedNodes()
    {
        return new[] {typeof(Simulation.WeaponSwitchNode), typeof(ModuleNode2)};
    }

    public void Add(INode obj)
    {
        if (obj is Simulation.WeaponSwitchNode)
        {
            OnWeaponSwitchNodeAdded(obj as Simulation.WeaponSwitchNode);
        }

        if (obj is ModuleNode2)
        {
            OnWeaponSwitchNodeRemoteAdded(obj as ModuleNode2);
        }
    }

    public void Remove(INode obj) { }

    void SelectWeapon(WeaponSubCategory weaponSubCategory)
    {
        var weaponButtonCommon = _weaponSubCategoryWeaponButtonCommonMapping[weaponSubCategory];

        // The group lookup throws for a subcategory with no group. A group flagged IsEquipped,
        // which OnWeaponDestroyed sets, cannot be selected and plays the destroyed-switch sound
        // instead.
        if (!CanSwitch() || weaponSubCategory == null || weaponButtonCommon.IsEquipped)
        {
            if (weaponButtonCommon.IsEquipped)
            {
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.WeaponSwitch_Destroyed));
            }

            return;
        }

        _isSelectionReady = false;

        // Reselecting the current weapon does nothing. Modules go to the module switcher and leave
        // _selectedWeaponButton unchanged.
        if (_selectedWeaponButton == null || weaponSubCategory != _selectedWeaponButton.SubCategory)
        {
            if (weaponSubCategory.IsModule())
            {
                var moduleType = weaponSubCategory.moduleType;
                ModuleSwitcher.SwitchToModule(moduleType);
            }
            else
            {
                //searching for current player weapon
                foreach (KeyValuePair<CharacterInputAxis, WeaponSwitchGroup> button in _axisWeaponButtonMapping)
                {
                    // Every group is deactivated and the matching one is kept. It is always found,
                    // because each registered group was also given an axis.
                    var buttonToCompare = button.Value;
                    buttonToCompare.SetActive(false);
                    var buttonSubCategory = buttonToCompare.SubCategory;

                    if (buttonSubCategory == weaponSubCategory)
                    {
                        _selectedWeaponButton = buttonToCompare;
                    }
                }

                _selectedWeaponButton.SetActive(true);
                ExecuteWeaponSelectCommand(_selectedWeaponButton.Index, _selectedWeaponButton.SubCategory);

                WeaponHudService.SetSelectedWeapon(_selectedWeaponButton.Index, _selectedWeaponButton.SubCategory);
                WeaponHudService.SetCrosshair(_selectedWeaponButton.Crosshair);

                WeaponStateService.NotifyWeaponSelected(weaponSubCategory);
            }
        }

        _isSelectionReady = true;
    }

    void ExecuteWeaponSelectCommand(int selectedIndex, WeaponSubCategory selectedSubCategory)
    {
        _weaponSelectionData.SetSubCategory(selectedIndex, selectedSubCategory);
        _weaponSelectCommand.Inject(_weaponSelectionData);
        _weaponSelectCommand.Execute();
    }

    bool CanSwitch()
    {
        return _isSwitchEnabled && _isSelectionReady;
    }

    void TryEnableSwitch()
    {
        // Switching is enabled only when every weapon in the order has a group, so each
        // registration retries this. Registering a subcategory twice reuses its group and does not
        // count again.
        int weaponCount = _weaponOrder.WeaponCount();

        if (weaponCount > 0 && _axisWeaponButtonMapping.Count == weaponCount)
        {
            _isSwitchEnabled = true;
            _isSelectionReady = true;
            WeaponStateService.SetWeaponOrder(_weaponOrder);

            WeaponSubCategory firstWeapon = _weaponOrder.GetFirstSubCategory();
            int index = 1;

            // Skips modules and non-weapons to find the first weapon to select. Example: the order
            // [module, gun, shield] starts at the module, reads index 1 for the gun, index becomes
            // 2, which is below Count() of 3, and the gun is selected. Once index reaches Count(),
            // it returns with switching enabled but nothing selected.
            while (firstWeapon.IsModule() || firstWeapon.IsNotAWeapon())
            {
                firstWeapon = _weaponOrder.GetSubCategoryByIndex(index);
                index++;

                if (index >= _weaponOrder.Count())
                {
                    return;
                }
            }

            SelectWeapon(firstWeapon);
        }
    }

    void OnWeaponDestroyed(WeaponSubCategory component)
    {
        // Unknown subcategories are ignored. The group is flagged so that SelectWeapon refuses it
        // until OnWeaponEnabled clears the flag.
        if (_weaponSubCategoryWeaponButtonCommonMapping.ContainsKey(component))
        {
            WeaponSwitchGroup button = _weaponSubCategoryWeaponButtonCommonMapping[component];
            button.IsEquipped = true;
            WeaponStateService.NotifyWeaponDestroyed(component);

            if (_initialized)
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_WeaponDestroyed));
        }
    }

    void OnWeaponEnabled(WeaponSubCategory component)
    {
        if (_weaponSubCategoryWeaponButtonCommonMapping.ContainsKey(component))
        {
            WeaponSwitchGroup button = _weaponSubCategoryWeaponButtonCommonMapping[component];
            button.IsEquipped = false;
            WeaponStateService.NotifyWeaponEnabled(component);
        }
    }

    void OnWeaponSwitchNodeAdded(Simulation.WeaponSwitchNode node)
    {
        // Only the local player's weapons reach the switch groups; AI weapons are only reported to
        // the HUD, and other weapons are ignored.
        if (node.weaponOwnerComponent.weaponOwnedByMe)
        {
            var subCategory = node.weaponSubCategoryComponent.weaponSubCategory;

            // Before switching is enabled, the node registers a group; after that, a new node is
            // treated as a weapon coming back and only triggers a notification.
            if (_isSwitchEnabled)
            {
                WeaponStateService.NotifyWeaponEnabled(subCategory);
            }
            else
            {
                RegisterLocalWeapon(node);
            }

            // Runs after registration, so a group created just above already has its axis and
            // receives the node.
            foreach (KeyValuePair<CharacterInputAxis, WeaponSwitchGroup> pair in _axisWeaponButtonMapping)
            {
                var button = pair.Value;
                var buttonSubCategory = button.SubCategory;

                if (buttonSubCategory == subCategory)
                {
                    button.AddNode(node);

                    // Refreshes the HUD when the node joins the currently selected group.
                    if (_isSwitchEnabled && _selectedWeaponButton != null && _selectedWeaponButton.SubCategory.Equals(buttonSubCategory))
                    {
                        WeaponHudService.SetSelectedWeapon(button.Index, button.SubCategory);
                    }
                }
            }
        }
        else if (node.weaponOwnerComponent.ownedByAi)
        {
            WeaponHudService.SetAiWeapon(node.weaponOwnerComponent.machineId, node.weaponSubCategoryComponent.weaponSubCategory);
        }
    }

    void OnWeaponSwitchNodeRemoteAdded(ModuleNode2 node)
    {
        // Module nodes count only when their owner is the player, and they build groups from the
        // subcategory alone.
        if (TargetFilter.IsPlayer(TargetType.Player, node.ownerComponent.ownerId))
        {
            var subCategory = node.weaponSubCategoryComponent.weaponSubCategory;

            if (_isSwitchEnabled)
            {
                WeaponStateService.NotifyWeaponEnabled(subCategory);
            }
            else
            {
                RegisterRemoteWeapon(node);
            }
        }
    }

    void RegisterRemoteWeapon(ModuleNode2 node)
    {
        var subCategory = node.weaponSubCategoryComponent.weaponSubCategory;
        WeaponSwitchGroup button;
        _weaponSubCategoryWeaponButtonCommonMapping.TryGetValue(subCategory, out button);

        // One group per subcategory: later nodes of the same subcategory leave the existing group
        // untouched.
        if (button == null)
        {
            button = new WeaponSwitchGroup(subCategory);
            button.Label = SpriteProvider.GetWeaponSpriteBySubCategory(subCategory);
            button.Slot = _weaponOrder.GetIndexBySubCategory(subCategory);
            _weaponSubCategoryWeaponButtonCommonMapping.Add(subCategory, button);
            MapInputAxis(subCategory, button);
            TryEnableSwitch();
        }
    }

    void RegisterLocalWeapon(Simulation.WeaponSwitchNode node)
    {
        var subCategory = node.weaponSubCategoryComponent.weaponSubCategory;
        CrosshairType crosshairType = node.weaponCrosshairTypeComponent.crosshairType;
        WeaponSwitchGroup button;
        int machineId = node.weaponOwnerComponent.machineId;
        _weaponSubCategoryWeaponButtonCommonMapping.TryGetValue(subCategory, out button);

        if (button == null)
        {
            button = new WeaponSwitchGroup(machineId, subCategory, crosshairType);
            button.Label = SpriteProvider.GetWeaponSpriteBySubCategory(subCategory);
            button.Slot = _weaponOrder.GetIndexBySubCategory(subCategory);
            _weaponSubCategoryWeaponButtonCommonMapping.Add(subCategory, button);
            MapInputAxis(subCategory, button);
            TryEnableSwitch();
        }
    }

    void MapInputAxis(WeaponSubCategory subCategory, WeaponSwitchGroup button)
    {
        // Both Adds throw if two subcategories land on the same slot and so on the same axis. The
        // status starts at 0, so a key already held counts as a new press.
        CharacterInputAxis axis = GetInputAxis(button.Slot);
        _axisWeaponButtonMapping.Add(axis, button);
        _axisStatusMapping.Add(axis, 0f);
    }

    CharacterInputAxis GetInputAxis(int slot)
    {
        // The reused builder is cleared first. The axis name is formatted from looked-up strings
        // with the 1-based slot, and Enum.Parse throws ArgumentException if no axis has that name.
        _stringBuilder.Length = 0;
        _stringBuilder.AppendFormat(ResourceStrings.Lookup(-700156176), ResourceStrings.Lookup(-700156190), slot + 1);

        return (CharacterInputAxis)Enum.Parse(typeof(CharacterInputAxis), _stringBuilder.ToString());
    }
}
