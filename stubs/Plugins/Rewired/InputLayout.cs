// Stand-in for the Rewired input system: a layout of controller maps.
namespace Rewired
{
    public class InputLayout
    {
        public int id { get; internal set; }

        public string name { get; internal set; }
    }
}
