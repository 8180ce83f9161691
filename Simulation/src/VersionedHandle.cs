/// <summary>
/// Holds a changeable version number and a fixed kind tag, and bases equality, hashing and the
/// printed form on the version alone, so two handles with version 3 but different kinds are equal.
/// </summary>
internal sealed class VersionedHandle
{
    private readonly ConstantKind context;

    /// <summary>
    /// GetHashCode reads this field, so it should not change while the handle is a key in a hashed
    /// collection.
    /// </summary>
    private int version;

    public VersionedHandle(int version, ConstantKind context)
    {
        this.version = version;
        this.context = context;
    }

    public ConstantKind GetContext()
    {
        return context;
    }

    public int GetVersion()
    {
        return version;
    }

    public void SetVersion(int version)
    {
        this.version = version;
    }

    public override bool Equals(object other)
    {
        if (other is VersionedHandle)
        {
            return IsSameVersion((VersionedHandle)other);
        }
        return false;
    }

    public bool IsSameVersion(VersionedHandle other)
    {
        // Throws on a null argument; Equals reaches this only after its type check has excluded
        // null.
        return other.version == version;
    }

    public static bool operator ==(VersionedHandle left, VersionedHandle right)
    {
        // Checking references first makes two nulls equal without dereferencing either.
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }
        return left.IsSameVersion(right);
    }

    public static bool operator !=(VersionedHandle left, VersionedHandle right)
    {
        return !(left == right);
    }

    public override int GetHashCode()
    {
        return version.GetHashCode();
    }

    public override string ToString()
    {
        return version.ToString();
    }
}
