/*
 * A typed weak reference: Target is the object while it lives, null once it is collected.
 */
namespace Svelto.DataStructures
{
    public class WeakReference<T> where T : class
    {
        public WeakReference(T target)
        {
            _reference = new System.WeakReference(target);
        }

        public bool IsAlive { get { return _reference.IsAlive; } }

        public T Target { get { return _reference.Target as T; } }

        readonly System.WeakReference _reference;
    }
}
