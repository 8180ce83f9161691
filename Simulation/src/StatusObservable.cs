/*
 * Declares an observable type that adds nothing to the base Observable.
 */
using Svelto.Observer;

internal sealed class StatusObservable : Observable
{
}
