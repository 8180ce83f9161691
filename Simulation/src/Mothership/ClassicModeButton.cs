/*
 * Starts a classic-mode battle when the injected availability reports the mode enabled, and
 * otherwise shows the lock state with a reason. Awake creates the view and adds the rank-too-low
 * message key. SetButtonState forwards states to it even while the object is inactive, and it must
 * not be called before Awake has run.
 */
using System.Linq;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class ClassicModeButton : MonoBehaviour
    {
        private GameModeAvailabilityView _buttonStateManager;
        [Inject] internal GuiScreenManager guiInputController { private get; set; }
        [Inject] internal GameModeProvider desiredGameMode { private get; set; }
        [Inject] internal GameModeAvailability classicModeAvailability { private get; set; }
        public GameObject lockGameObject;
        public UILabel lockInfoLabel;
        public string robotRankTooLowKey = ResourceStrings.Lookup(-700069813);

        public void SetButtonState(GameModeAvailabilityState state)
        {
            _buttonStateManager.ShowState(state);
        }

        private void Awake()
        {
            _buttonStateManager = new GameModeAvailabilityView(GetComponents<UIButton>(), lockGameObject, lockInfoLabel);
            _buttonStateManager.AddMessage(GameModeAvailabilityState.RankingTooLowLocked, robotRankTooLowKey);
        }

        private void OnClick()
        {
            // The live availability is checked here, so a stale button state cannot start a locked
            // mode.
            if (classicModeAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
            {
                desiredGameMode.SelectGameMode(GameModeType.ClassicMode);
                guiInputController.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
            }
        }
    }
}
