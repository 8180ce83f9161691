/*
 * Gives Svelto's Observable a named, non-generic int-valued type.
 */
using Svelto.Observer;

sealed class IntObservable : Observable<int>
{
}
