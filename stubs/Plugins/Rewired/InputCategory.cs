// Stand-in for the Rewired input system: a category of actions.
namespace Rewired
{
    public class InputCategory
    {
        public int id { get; internal set; }

        public string name { get; internal set; }
    }
}
