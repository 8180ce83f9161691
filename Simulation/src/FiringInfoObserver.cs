/*
 * Observer of Simulation.FiringInfo values, bound to the FiringObservable it is given.
 */
using Svelto.Observer;

internal sealed class FiringInfoObserver : IntraNamespacesObserver<Simulation.FiringInfo>
{
  public FiringInfoObserver(FiringObservable observable) : base(observable)
  {
  }
}
