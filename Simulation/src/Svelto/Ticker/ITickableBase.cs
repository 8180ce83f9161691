/*
 * Defines tick contracts for physics, late and end-of-frame updates, each receiving the elapsed
 * time. All derive from ITickableBase, so one ticker accepts any of them.
 */
namespace Svelto.Ticker
{
    public interface ITickableBase
    {
    }

    public interface IPhysicallyTickable : ITickableBase
    {
        void PhysicsTick(float deltaSec);
    }

    public interface ILateTickable : ITickableBase
    {
        void LateTick(float delta);
    }

    public interface IEndOfFrameTickable : ITickableBase
    {
        void EndOfFrameTick(float delta);
    }
}
