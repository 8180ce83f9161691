/*
 * Starts a normal battle when the injected gate reports the mode enabled, and otherwise shows the
 * mode's lock state. Awake builds the availability view from this object's UIButton components and
 * lock widgets; SetButtonState must not run before Awake, since the view is created there. OnClick
 * checks the gate again rather than the displayed state.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class BattleOnlineButton : MonoBehaviour
    {
        private GameModeAvailabilityView _buttonStateManager;
        [Inject] internal GuiScreenManager guiInputController { private get; set; }
        [Inject] internal GameModeProvider desiredGameMode { private get; set; }
        [Inject] internal GameModeGate normalBattleAvailability { private get; set; }
        public GameObject lockGameObject;
        public UILabel lockInfoLabel;

        public void SetButtonState(GameModeAvailabilityState state)
        {
            _buttonStateManager.ShowState(state);
        }

        private void Awake()
        {
            _buttonStateManager = new GameModeAvailabilityView(GetComponents<UIButton>(), lockGameObject, lockInfoLabel);
        }

        private void OnClick()
        {
            if (normalBattleAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
            {
                // The mode is set before the countdown screen toggles, so that screen can read
                // which battle to start.
                desiredGameMode.SelectGameMode(GameModeType.Normal);
                guiInputController.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
            }
        }
    }
}
