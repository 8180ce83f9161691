// Stand-in for the Rewired input system: its entry point. There is one player (id 0) with the
// keyboard and the mouse. No input configuration ships with the code, so actions and map
// categories are made as they are first named (ids in that order, in one default category and
// layout); bindings come from remapping and from saved maps, and an action named after a key reads
// that key (see Player).
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public static readonly ControllerHelper controllers = new ControllerHelper();

        public static readonly MappingHelper mapping = new MappingHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper
        {
            private readonly List<Player> _players = new List<Player> { new Player(0) };

            /// <summary>
            /// The player with the id; null for an unknown id.
            /// </summary>
            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < _players.Count ? _players[playerId] : null;
            }

            internal IList<Player> All
            {
                get { return _players; }
            }
        }

        public sealed class ControllerHelper
        {
            public readonly Keyboard Keyboard = new Keyboard();

            public readonly Mouse Mouse = new Mouse();

            public readonly ConflictCheckingHelper conflictChecking = new ConflictCheckingHelper();

            public sealed class ConflictCheckingHelper
            {
                public bool DoesElementAssignmentConflict(ElementAssignmentConflictCheck conflictCheck, bool skipDisabledMaps, bool ignoreSameActionConflicts)
                {
                    return Conflicts(conflictCheck, ignoreSameActionConflicts).Count > 0;
                }

                /// <summary>
                /// Removes the bindings of the same element (overlapping the same part of an axis)
                /// in the player's maps of that controller, other than the binding being made.
                /// </summary>
                public bool RemoveElementAssignmentConflicts(ElementAssignmentConflictCheck conflictCheck, bool skipDisabledMaps, bool ignoreSameActionConflicts)
                {
                    List<KeyValuePair<ControllerMap, ActionElementMap>> found = Conflicts(conflictCheck, ignoreSameActionConflicts);
                    foreach (KeyValuePair<ControllerMap, ActionElementMap> conflict in found)
                    {
                        conflict.Key.DeleteElementMap(conflict.Value.id);
                    }
                    return found.Count > 0;
                }

                private static List<KeyValuePair<ControllerMap, ActionElementMap>> Conflicts(ElementAssignmentConflictCheck check, bool ignoreSameAction)
                {
                    int element = check.controllerType == ControllerType.Keyboard && check.keyboardKey != UnityEngine.KeyCode.None ? (int)check.keyboardKey : check.elementIdentifierId;
                    List<KeyValuePair<ControllerMap, ActionElementMap>> found = new List<KeyValuePair<ControllerMap, ActionElementMap>>();
                    foreach (Player player in players.All)
                    {
                        foreach (ControllerMap map in player.controllers.maps.all)
                        {
                            if (map.controllerType != check.controllerType || map.controllerId != check.controllerId)
                            {
                                continue;
                            }
                            foreach (ActionElementMap binding in map.AllMaps)
                            {
                                bool sameBinding = map.id == check.controllerMapId && binding.actionId == check.actionId && binding.axisContribution == check.axisContribution;
                                bool overlaps = binding.axisRange == AxisRange.Full || check.axisRange == AxisRange.Full || binding.axisRange == check.axisRange;
                                if (binding.elementIdentifierId == element && overlaps && !sameBinding && !(ignoreSameAction && binding.actionId == check.actionId))
                                {
                                    found.Add(new KeyValuePair<ControllerMap, ActionElementMap>(map, binding));
                                }
                            }
                        }
                    }
                    return found;
                }
            }
        }

        public sealed class MappingHelper
        {
            private readonly List<InputAction> _actions = new List<InputAction>();

            private readonly List<InputMapCategory> _mapCategories = new List<InputMapCategory>();

            private readonly List<InputCategory> _actionCategories = new List<InputCategory> { new InputCategory { id = 0, name = "Default" } };

            private readonly List<InputLayout> _layouts = new List<InputLayout> { new InputLayout { id = 0, name = "Default" } };

            public IList<InputCategory> ActionCategories
            {
                get { return _actionCategories.AsReadOnly(); }
            }

            public IList<InputMapCategory> MapCategories
            {
                get { return _mapCategories.AsReadOnly(); }
            }

            public IList<InputLayout> MapLayouts(ControllerType controllerType)
            {
                return _layouts.AsReadOnly();
            }

            /// <summary>
            /// The named action, made on first use; null for a null name.
            /// </summary>
            public InputAction GetAction(string actionName)
            {
                if (actionName == null)
                {
                    return null;
                }
                InputAction action = _actions.Find(delegate (InputAction a) { return a.name == actionName; });
                if (action == null)
                {
                    action = new InputAction { id = _actions.Count, name = actionName, descriptiveName = actionName, type = InputActionType.Button, categoryId = 0 };
                    _actions.Add(action);
                }
                return action;
            }

            public IEnumerable<InputAction> ActionsInCategory(int categoryId)
            {
                return _actions.FindAll(delegate (InputAction a) { return a.categoryId == categoryId; });
            }

            public InputAction GetAction(int actionId)
            {
                return actionId >= 0 && actionId < _actions.Count ? _actions[actionId] : null;
            }

            internal InputMapCategory MapCategory(string categoryName)
            {
                InputMapCategory category = _mapCategories.Find(delegate (InputMapCategory c) { return c.name == categoryName; });
                if (category == null)
                {
                    category = new InputMapCategory { id = _mapCategories.Count, name = categoryName, userAssignable = true };
                    _mapCategories.Add(category);
                }
                return category;
            }
        }
    }
}
