using Svelto.IoC;

namespace Mothership
{
    /// <summary>
    /// What the battle modes take of the robot in the current garage slot: its name and slot, its
    /// tier and ranking, and the player's level.
    /// </summary>
    internal sealed class RoboData
    {
        [Inject]
        internal GarageController Garage { private get; set; }

        [Inject]
        internal ISelectionSource TierSource { private get; set; }

        [Inject]
        internal IPlayerLevel PlayerLevel { private get; set; }

        public void GetRobotName(out string robotName)
        {
            robotName = Garage.GetSlotName();
        }

        public uint GetCurrentGarageSlot()
        {
            return Garage.GetCurrentSlot();
        }

        public void GetLevel(out uint level)
        {
            level = PlayerLevel.GetPlayerLevel();
        }

        public void GetTier(out uint tier)
        {
            tier = TierSource.GetSelection();
        }

        public void GetRank(out float rank)
        {
            rank = Garage.GetRobotRanking();
        }
    }
}
