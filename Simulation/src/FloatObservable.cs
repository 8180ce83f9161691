/*
 * An Observable of float values that adds nothing to its base class.
 */
using Svelto.Context;
using Svelto.Observer;
using Svelto.Tasks;

sealed class FloatObservable : Observable<float>
{
	public FloatObservable()
	{
	}
}
