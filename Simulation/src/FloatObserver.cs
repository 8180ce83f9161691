using Svelto.Observer;

internal sealed class FloatObserver : IntraNamespacesObserver<float>
{
    public FloatObserver(FloatObservable observable) : base(observable) { }
}
