/*
 * Holds the label references for one player's row in the Pit HUD score list.
 */
using UnityEngine;

namespace Simulation
{
    public class PitHudPlayerStats : MonoBehaviour
    {
        public UILabel Position;

        public UILabel Streak;
        public UILabel PlayerName;
        public UILabel Score;
        public UILabel ptsLabel;
        

    }
}
