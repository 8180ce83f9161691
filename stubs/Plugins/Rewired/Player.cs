// Stand-in for the Rewired input system: a player and the controllers and maps it owns. An
// action's value is the strongest of its bindings in the player's maps and of the engine stand-in's
// input axis named like the action (Input.GetAxis(action name)), so the host or a test can drive
// an action directly. An action named after a key (the chat's Return, Escape, F, G, P, T) is that
// key's by default, as the input configuration's keyboard map, which no source holds, would bind it.
// Down and up compare with the value seen on the previous frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        private sealed class ActionState
        {
            public int frame = -1;
            public float value;
            public float previous;
        }

        private readonly Dictionary<int, ActionState> _states = new Dictionary<int, ActionState>();

        internal Player(int id)
        {
            this.id = id;
            name = "Player" + id;
            controllers = new ControllerHelper(this);
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public ControllerHelper controllers { get; private set; }

        public float GetAxis(string actionName)
        {
            return State(ReInput.mapping.GetAction(actionName)).value;
        }

        public float GetAxis(int actionId)
        {
            return State(ReInput.mapping.GetAction(actionId)).value;
        }

        public bool GetButton(string actionName)
        {
            return GetAxis(actionName) != 0f;
        }

        public bool GetButton(int actionId)
        {
            return GetAxis(actionId) != 0f;
        }

        public bool GetButtonDown(string actionName)
        {
            ActionState state = State(ReInput.mapping.GetAction(actionName));
            return state.value != 0f && state.previous == 0f;
        }

        public bool GetButtonDown(int actionId)
        {
            ActionState state = State(ReInput.mapping.GetAction(actionId));
            return state.value != 0f && state.previous == 0f;
        }

        public bool GetButtonUp(string actionName)
        {
            ActionState state = State(ReInput.mapping.GetAction(actionName));
            return state.value == 0f && state.previous != 0f;
        }

        public bool GetButtonUp(int actionId)
        {
            ActionState state = State(ReInput.mapping.GetAction(actionId));
            return state.value == 0f && state.previous != 0f;
        }

        /// <summary>
        /// A player's saved set-up: its controller maps.
        /// </summary>
        public PlayerSaveData GetSaveData(bool userAssignableMapsOnly)
        {
            PlayerSaveData data = new PlayerSaveData();
            foreach (ControllerMap map in controllers.maps.all)
            {
                ControllerMapSaveData saved = map is JoystickMap ? new JoystickMapSaveData { joystickHardwareTypeGuid = ((Joystick)map.controller).hardwareTypeGuid } : new ControllerMapSaveData();
                saved.map = map;
                saved.mapType = map.GetType();
                saved.mapTypeString = map.controller.mapTypeString;
                saved.controllerHardwareIdentifier = map.controller.hardwareIdentifier;
                data.controllerMaps.Add(saved);
            }
            return data;
        }

        // The action's value this frame; the value of the last frame it was read becomes the
        // previous one.
        private ActionState State(InputAction action)
        {
            if (action == null)
            {
                return new ActionState();
            }
            ActionState state;
            if (!_states.TryGetValue(action.id, out state))
            {
                state = new ActionState();
                _states.Add(action.id, state);
            }
            if (state.frame != Time.frameCount)
            {
                state.previous = state.frame == -1 ? 0f : state.value;
                state.frame = Time.frameCount;
                state.value = Read(action);
            }
            return state;
        }

        private float Read(InputAction action)
        {
            float value = Input.GetAxis(action.name);
            KeyCode key;
            if (value == 0f && Enum.TryParse(action.name, out key) && Enum.IsDefined(typeof(KeyCode), key) && Input.GetKey(key))
            {
                value = 1f;
            }
            foreach (ControllerMap map in controllers.maps.all)
            {
                foreach (ActionElementMap binding in map.AllMaps)
                {
                    if (binding.actionId == action.id)
                    {
                        float bound = map.Value(binding);
                        if (Math.Abs(bound) > Math.Abs(value))
                        {
                            value = bound;
                        }
                    }
                }
            }
            return Mathf.Clamp(value, -1f, 1f);
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();

            internal ControllerHelper(Player player)
            {
                maps = new MapHelper(player);
                polling = new PollingHelper(player);
            }

            public Keyboard Keyboard
            {
                get { return ReInput.controllers.Keyboard; }
            }

            public Mouse Mouse
            {
                get { return ReInput.controllers.Mouse; }
            }

            public IList<Joystick> Joysticks
            {
                get { return _joysticks.AsReadOnly(); }
            }

            public MapHelper maps { get; private set; }

            public PollingHelper polling { get; private set; }

            internal Controller Find(ControllerType type, int controllerId)
            {
                switch (type)
                {
                    case ControllerType.Keyboard:
                        return Keyboard;
                    case ControllerType.Mouse:
                        return Mouse;
                    default:
                        return _joysticks.Find(delegate (Joystick j) { return j.id == controllerId; });
                }
            }

            public sealed class MapHelper
            {
                private readonly Player _player;

                internal readonly List<ControllerMap> all = new List<ControllerMap>();

                internal MapHelper(Player player)
                {
                    _player = player;
                }

                public IEnumerable<ActionElementMap> ElementMapsWithAction(string actionName, bool skipDisabledMaps)
                {
                    InputAction action = ReInput.mapping.GetAction(actionName);
                    List<ActionElementMap> found = new List<ActionElementMap>();
                    foreach (ControllerMap map in all)
                    {
                        found.AddRange(map.GetElementMapsWithAction(action.id));
                    }
                    return found;
                }

                /// <summary>
                /// The first binding of the action to a button (or key); null when there is none.
                /// </summary>
                public ActionElementMap GetFirstButtonMapWithAction(string actionName, bool skipDisabledMaps)
                {
                    foreach (ActionElementMap binding in ElementMapsWithAction(actionName, skipDisabledMaps))
                    {
                        if (binding.elementType == ControllerElementType.Button)
                        {
                            return binding;
                        }
                    }
                    return null;
                }

                /// <summary>
                /// The player's map of the controller in the named category (made empty when the
                /// player has none yet); null for a controller that is not connected.
                /// </summary>
                public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, string categoryName)
                {
                    Controller controller = _player.controllers.Find(controllerType, controllerId);
                    if (controller == null)
                    {
                        return null;
                    }
                    InputMapCategory category = ReInput.mapping.MapCategory(categoryName);
                    ControllerMap map = all.Find(delegate (ControllerMap m) { return m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == category.id; });
                    if (map == null)
                    {
                        map = ControllerMap.Create(controller, category.id, 0);
                        all.Add(map);
                    }
                    return map;
                }

                /// <summary>
                /// Drops the player's maps, so only the bindings made from then on remain.
                /// </summary>
                public void ClearAllMaps(bool userAssignableOnly)
                {
                    all.Clear();
                }

                /// <summary>
                /// Reads a map written by ControllerMap.ToXmlString, replacing the player's map of
                /// the same controller, category and layout.
                /// </summary>
                public bool AddMapFromXml(ControllerType controllerType, int controllerId, string xml)
                {
                    Controller controller = _player.controllers.Find(controllerType, controllerId);
                    if (controller == null)
                    {
                        return false;
                    }
                    ControllerMap map = ControllerMap.FromXml(controller, xml);
                    all.RemoveAll(delegate (ControllerMap m) { return m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == map.categoryId && m.layoutId == map.layoutId; });
                    all.Add(map);
                    return true;
                }
            }

            public sealed class PollingHelper
            {
                private readonly Player _player;

                internal PollingHelper(Player player)
                {
                    _player = player;
                }

                public ControllerPollingInfo PollControllerForFirstButton(ControllerType controllerType, int controllerId)
                {
                    Controller controller = _player.controllers.Find(controllerType, controllerId);
                    return controller == null ? default(ControllerPollingInfo) : controller.PollFirstButton();
                }
            }
        }
    }
}
