/*
 * Starts a ranked battle when the ranking gate reports it enabled, and otherwise shows why it is
 * locked. Awake builds the availability view and adds the text key for a rank-too-low lock;
 * outside code then pushes states through SetButtonState. OnClick asks the gate directly, so the
 * displayed state never decides whether a battle starts.
 */
using System.Linq;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class BattleOnlineRankedButton : MonoBehaviour
    {
        private GameModeAvailabilityView _buttonStateManager;
        [Inject] internal GuiScreenManager guiInputController { private get; set; }
        [Inject] internal GameModeProvider desiredGameMode { private get; set; }
        [Inject] internal RankingAvailabilityGate rankedBattleAvailability { private get; set; }
        public GameObject lockGameObject;
        public UILabel lockInfoLabel;
        public string robotRankTooLowKey = ResourceStrings.Lookup(-700069813);

        public void SetButtonState(GameModeAvailabilityState state)
        {
            // While the object is inactive, incoming states are dropped rather than queued, so the
            // button shows whatever state it last received.
            if (gameObject.activeInHierarchy) _buttonStateManager.ShowState(state);
        }

        private void Awake()
        {
            _buttonStateManager = new GameModeAvailabilityView(GetComponents<UIButton>(), lockGameObject, lockInfoLabel);
            // Without this message, the rank-too-low lock would show no explanation on the lock
            // label.
            _buttonStateManager.AddMessage(GameModeAvailabilityState.RankingTooLowLocked, robotRankTooLowKey);
        }

        private void OnClick()
        {
            if (rankedBattleAvailability.GetAvailabilityState() == GameModeAvailabilityState.Enabled)
            {
                desiredGameMode.SelectGameMode(GameModeType.Ranked);
                guiInputController.SetScreenState(GuiScreens.BattleCountdown, GuiInputType.Toggle);
            }
        }
    }
}
