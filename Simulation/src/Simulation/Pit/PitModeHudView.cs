/*
 * NGUI HUD of the Pit mode: registers with the leaderboard on Start and leaves on destruction;
 * shows the leader, the two side leaderboard slots, the local player's place and stats, streak
 * animations and notifications, as the leaderboard tells it.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation.Pit
{
    public sealed class PitModeHudView : MonoBehaviour
    {
        public UILabel leaderLabel;
        public UILabel sideSlot1Label;
        public UILabel sideSlot2Label;
        public UILabel ownPlaceLabel;
        public UILabel notificationLabel;
        public UILabel streakLabel;

        [Inject]
        internal LeaderboardPresenter leaderboard { private get; set; }

        public void Start()
        {
            leaderboard.SetHudView(this);
        }

        public void OnDestroy()
        {
            leaderboard.ClearHudView(this);
        }

        internal void DisplayLeader(RoomEntry leader, bool isLocalPlayer)
        {
            leaderLabel.text = leader.Major.ToString();
        }

        internal void DisplaySideLeaderboardSlot1(RoomEntry entry, bool isLocalPlayer)
        {
            sideSlot1Label.text = entry.Major.ToString();
        }

        internal void DisplaySideLeaderboardSlot2(RoomEntry entry, bool isLocalPlayer)
        {
            sideSlot2Label.text = entry.Major.ToString();
        }

        internal void DisplayOwnStats(bool isLeader, int place, RoomEntry entry)
        {
            ownPlaceLabel.text = place.ToString();
        }

        public void ShowNotification(string text, uint value, bool isLocalPlayer)
        {
            notificationLabel.text = text;
        }

        public void ShowStreakAnim(uint streak)
        {
            streakLabel.text = streak.ToString();
        }

        public void ShowStreakTextAnim(uint streak, bool isLocalPlayer, string playerName)
        {
            streakLabel.text = playerName + " " + streak;
        }

        public void StreakLost()
        {
            streakLabel.text = string.Empty;
        }
    }
}
