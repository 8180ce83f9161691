// Stand-in for the Rewired input system: what of a player's input set-up can be saved.
using System.Collections.Generic;

namespace Rewired
{
    public class PlayerSaveData
    {
        internal readonly List<ControllerMapSaveData> controllerMaps = new List<ControllerMapSaveData>();

        public IEnumerable<ControllerMapSaveData> GetAllControllerMapSaveData()
        {
            return controllerMaps;
        }
    }
}
