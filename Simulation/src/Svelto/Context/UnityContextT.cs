/*
 * The context MonoBehaviour of a scene with composition root T: on Awake it makes the root and
 * tells it the context was created, on Start that it is initialized, on OnDestroy that it is
 * destroyed.
 */
using Svelto.Context;

public abstract class UnityContext<T> : UnityContext where T : class, ICompositionRoot, new()
{
    protected override void OnAwake()
    {
        _applicationRoot = new T();

        _applicationRoot.OnContextCreated(this);
    }

    void Start()
    {
        _applicationRoot.OnContextInitialized();
    }

    void OnDestroy()
    {
        _applicationRoot.OnContextDestroyed();
    }

    T _applicationRoot;
}
