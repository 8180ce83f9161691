using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The battle mode picker: a button per mode, each showing whether its mode is open or why it
    /// is locked. It hands itself to the planet entry screen at its start and starts hidden.
    /// </summary>
    public sealed class EnterPlanetDialogue : MonoBehaviour
    {
        public BattleOnlineButton battleOnlineButton;
        public ClassicModeButton classicModeButton;
        public BattleOnlineRankedButton rankedModeButton;
        public GameObject pitModeButton;
        public GameObject pitModeLock;
        public UILabel pitModeLockLabel;

        [Inject]
        internal EnterPlanetScreen Screen { private get; set; }

        void Awake()
        {
            _pitModeState = new GameModeAvailabilityView(pitModeButton.GetComponents<UIButton>(), pitModeLock, pitModeLockLabel);
        }

        void Start()
        {
            Screen.SetDialogue(this);
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void SetBattleOnlineAvailability(GameModeAvailabilityState state)
        {
            battleOnlineButton.SetButtonState(state);
        }

        public void SetClassicModeAvailability(GameModeAvailabilityState state)
        {
            classicModeButton.SetButtonState(state);
        }

        public void SetRankedModeAvailability(GameModeAvailabilityState state)
        {
            rankedModeButton.SetButtonState(state);
        }

        public void SetPitModeAvailability(GameModeAvailabilityState state)
        {
            _pitModeState.ShowState(state);
        }

        GameModeAvailabilityView _pitModeState;
    }
}
