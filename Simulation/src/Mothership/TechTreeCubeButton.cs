/*
 * Drives one cube entry in the tech tree: it swaps in a visual prefab for the entry's current
 * state and counts down to the moment the entry becomes available. Each state change destroys the
 * old visual, builds the new one through the injected factory and parents it under the button;
 * that visual then reads its labels from this button's properties. While a future availability
 * time is set, Update refreshes the countdown label each frame. Once that time passes, Update
 * clears it and signals the enclosing TechTreeLayout with this button, and needsPremium turns
 * false.
 */
using UnityEngine;

namespace Mothership
{
    using Svelto.Factories;
    using Svelto.IoC;
    using Svelto.SignalChain;

    public sealed class TechTreeCubeButton : MonoBehaviour
    {
        private IGameObjectFactory _gameObjectFactory;
        private CubeTypeID _type;
        private string _cubeSpriteName;
        private string _buttonLabelText;
        private string _techPointsTier;
        private uint _playerLevelRequired;
        private string _cubeNameStrKey;
        public GameObject unlockableState;
        public GameObject lockedState;
        public GameObject nonPremiumState;
        public GameObject purchasedState;
        public GameObject playerLevelLockedState;
        public Color highLightPremiumColour = new Color(0.03921f, 0.52157f, 0.93333f);
        private CubeButtonState _state;
        /// <summary>
        /// Absolute Time.realtimeSinceStartup value at which the entry becomes available; zero or
        /// less means no countdown is running.
        /// </summary>
        private double _timeWhenAvailable;
        private TechTreeItemState _currentState;

        private void Update()
        {
            if (_timeWhenAvailable > 0)
            {
                double countdown = _timeWhenAvailable - Time.realtimeSinceStartup;
                this.UpdateCountdown(countdown);
                if (countdown <= 0)
                {
                    // Zeroing stops Update from firing again, so the layout receives the signal
                    // only once per SetTimeAvailable.
                    _timeWhenAvailable = 0;
                    BubbleSignal<TechTreeLayout> signal = new BubbleSignal<TechTreeLayout>(transform);
                    signal.TargetedDispatch<TechTreeCubeButton>(this);
                }
            }
        }

        private void UpdateCountdown(double countdown)
        {
            // The cast binds to countdown, so seconds are truncated before dividing. For example,
            // 3725.4 gives hours 1, minutes 62 and seconds 3725, then minuteClock 2 and
            // secondClock 5; values between -1 and 0 truncate to all zeros.
            int hours = (int)countdown / 3600;
            int minutes = (int)countdown / 60;
            int seconds = (int)countdown;
            int minuteClock = minutes - hours * 60;
            int secondClock = seconds - minutes * 60;
            if (_currentState != null && _currentState.premiumCountdown != null)
            {
                // Each part is formatted and joined with strings looked up from ResourceStrings;
                // nothing is written when the current state has no countdown label.
                _currentState.premiumCountdown.text = hours.ToString(ResourceStrings.Lookup(-700065689)) + ResourceStrings.Lookup(-700090359) + minuteClock.ToString(ResourceStrings.Lookup(-700065689)) + ResourceStrings.Lookup(-700090359) + secondClock.ToString(ResourceStrings.Lookup(-700065689));
            }
        }

        private void ChangeState(GameObject newState)
        {
            if (_currentState != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old visual briefly
                // coexists with the new one.
                Destroy(_currentState.gameObject);
            }

            GameObject instance = this.gameObjectFactory.Build(newState);
            _currentState = instance.GetComponent<TechTreeItemState>();
            _currentState.transform.parent = transform;
            _currentState.transform.localScale = Vector3.one;
            _currentState.transform.localPosition = Vector3.zero;
            _currentState.transform.localRotation = Quaternion.identity;
            // Must be set before activation because TechTreeItemState.OnEnable reads its labels
            // from this button.
            _currentState.techTreeItem = this;
            _currentState.gameObject.SetActive(true);
        }

        public void SetStateUnlockable()
        {
            // _state starts as Unknown, so the first call always builds; repeated calls with the
            // same state do not rebuild the visual.
            if (_state != CubeButtonState.Unlockable)
            {
                this.ChangeState(unlockableState);
                // The unlockable prefab must carry a UIGenericButtonBroadcaster, or the next line
                // throws; its listener is pointed at this button's transform.
                UIGenericButtonBroadcaster broadcaster = _currentState.GetComponent<UIGenericButtonBroadcaster>();
                broadcaster.listener = transform;
                _state = CubeButtonState.Unlockable;
            }
        }

        public void SetStateLocked()
        {
            if (_state != CubeButtonState.Locked)
            {
                this.ChangeState(lockedState);
                _state = CubeButtonState.Locked;
            }
        }

        public void SetStateNonPremium()
        {
            if (_state != CubeButtonState.NonPremium)
            {
                this.ChangeState(nonPremiumState);
                _state = CubeButtonState.NonPremium;
            }
        }

        public void SetStateUnlocked()
        {
            if (_state != CubeButtonState.Unlocked)
            {
                this.ChangeState(purchasedState);
                _state = CubeButtonState.Unlocked;
            }
        }

        public void SetStatePlayerLevelLocked()
        {
            if (_state != CubeButtonState.PlayerLevelLocked)
            {
                this.ChangeState(playerLevelLockedState);
                _state = CubeButtonState.PlayerLevelLocked;
            }
        }

        /// <summary>
        /// timeRealtime is an absolute realtimeSinceStartup time, not a duration. The label is
        /// updated at once instead of waiting for Update, and nothing is written if no state visual
        /// exists yet.
        /// </summary>
        public void SetTimeAvailable(float timeRealtime)
        {
            this._timeWhenAvailable = timeRealtime;
            this.UpdateCountdown(this._timeWhenAvailable - Time.realtimeSinceStartup);
        }

        [Inject]
        internal IGameObjectFactory gameObjectFactory
        {
            private get
            {
                return _gameObjectFactory;
            }
            set
            {
                _gameObjectFactory = value;
            }
        }

        public CubeTypeID type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string cubeSpriteName
        {
            get
            {
                return _cubeSpriteName;
            }
            set
            {
                _cubeSpriteName = value;
            }
        }

        public bool needsPremium
        {
            get
            {
                // True only while the availability time lies in the future; a zero or past time
                // yields false.
                return _timeWhenAvailable > Time.realtimeSinceStartup;
            }
        }

        public string buttonLabelText
        {
            get
            {
                return _buttonLabelText;
            }
            set
            {
                _buttonLabelText = value;
            }
        }

        public string techPointsTier
        {
            get
            {
                return _techPointsTier;
            }
            set
            {
                _techPointsTier = value;
            }
        }

        public uint playerLevelRequired
        {
            get
            {
                return _playerLevelRequired;
            }
            set
            {
                _playerLevelRequired = value;
            }
        }

        public string cubeNameStrKey
        {
            get
            {
                return _cubeNameStrKey;
            }
            set
            {
                _cubeNameStrKey = value;
            }
        }

        public string cubeName
        {
            get
            {
                // Looked up from the string table on every read, so it follows the current
                // cubeNameStrKey.
                return StringTableBase<StringTable>.Instance.GetString(cubeNameStrKey);
            }
        }

        private enum CubeButtonState
        {
            Unknown,
            Locked,
            Unlockable,
            NonPremium,
            Unlocked,
            PlayerLevelLocked
        };
    };
}
