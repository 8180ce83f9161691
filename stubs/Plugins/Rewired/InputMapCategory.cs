// Stand-in for the Rewired input system: a category of controller maps, which the player may
// rebind when user-assignable.
namespace Rewired
{
    public class InputMapCategory : InputCategory
    {
        public bool userAssignable { get; internal set; }
    }
}
