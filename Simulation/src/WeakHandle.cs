/*
 * Holds an object through a weak reference, so the garbage collector can still reclaim it, and
 * hands the object back while it lives. The target's hash is stored at construction, so
 * GetHashCode stays fixed, while all equality goes through the == operator.
 */
using System;

internal sealed class WeakHandle<T> : IEquatable<WeakHandle<T>> where T : class {
    /// <summary>
    /// The hash of the target, used so we can compare invalid references.
    /// </summary>
    private int targetHash;
    /// <summary>
    /// The real weak reference
    /// </summary>
    private WeakReference wr;

    /// <summary>
    /// Constructor
    /// </summary>
    public WeakHandle(T value) {
        wr = new WeakReference(value, false);
        // The value must not be null, since GetHashCode is called on it; the hash is kept so it
        // stays fixed after collection.
        targetHash = value.GetHashCode();
    }

    /// <summary>
    /// Is our reference still alive? Not safe to use on its own
    /// </summary>
    public bool IsTargetAlive() {
        return wr.IsAlive;
    }

    /// <summary>
    /// Returns the target from the weak reference, may be null
    /// </summary>
    public T GetTarget() {
        return (T)wr.Target;
    }

    /// <summary>
    /// Equals override
    /// </summary>
    public override bool Equals(object obj) {
        if (obj is WeakHandle<T>) {
            return Equals((WeakHandle<T>)obj);
        }

        return false;
    }

    /// <summary>
    /// IEquatable interface implementation
    /// </summary>
    public bool Equals(WeakHandle<T> other) {
        // A handle whose target was collected is not equal even to itself, because == finds a null
        // target.
        return this == other;
    }

    /// <summary>
    /// GetHashCode
    /// </summary>
    public override int GetHashCode() {
        return targetHash;
    }

    /// <summary>
    /// The != operator overload
    /// </summary>
    public static bool operator !=(WeakHandle<T> a, WeakHandle<T> b) {
        return !(a == b);
    }

    /// <summary>
    /// The == operator overload
    /// </summary>
    public static bool operator ==(WeakHandle<T> a, WeakHandle<T> b) {
        // Casting to object keeps these null checks from calling this operator again.
        if ((object)a == null || (object)b == null) {
            return (object)a == (object)b;
        }

        if (a.targetHash != b.targetHash) {
            return false;
        }

        // Locals hold both targets strongly, so neither can be collected during the comparison.
        T left = (T)a.wr.Target;
        T right = (T)b.wr.Target;

        if (left == null || right == null) {
            return false;
        }

        return Object.ReferenceEquals(left, right);
    }
}
