// Stand-in for the Rewired input system: how a player's actions respond (sensitivities, dead
// zones); the stand-in keeps only its identity.
namespace Rewired
{
    public class InputBehavior
    {
        public int id { get; internal set; }

        public string name { get; internal set; }
    }
}
