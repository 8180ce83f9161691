// Stand-in for the Rewired input system: an action the player performs. No input configuration
// ships with the code, so actions are made as they are first named (see ReInput.mapping).
namespace Rewired
{
    public class InputAction
    {
        public int id { get; internal set; }

        public string name { get; internal set; }

        public string descriptiveName { get; internal set; }

        public InputActionType type { get; internal set; }

        public int categoryId { get; internal set; }
    }
}
