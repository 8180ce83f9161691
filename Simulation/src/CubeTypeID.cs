/*
 * Wraps a uint part identifier in a struct that compares, hashes and prints by that number alone,
 * and that can also act as its own equality comparer for dictionaries keyed by part type. Implicit
 * conversion from uint lets a raw id go wherever a CubeTypeID is expected, while getting the uint
 * back needs an explicit cast.
 */
using System.Collections.Generic;

public struct CubeTypeID : System.IEquatable<CubeTypeID>, IEqualityComparer<CubeTypeID>
{
	public uint ID;
	
    public CubeTypeID(uint id) : this()
    {
        ID = id;
    }

	public static uint StandardCubeID = 227205318;

    public override bool Equals(object other)
    {
		if (!(other is CubeTypeID)) { return false; }
		CubeTypeID that = (CubeTypeID)other;
	
		return that.ID == this.ID;
    }
	
	public bool Equals(CubeTypeID other)
    {  
		return other.ID==this.ID; 
    }
	
	public bool Equals(CubeTypeID first, CubeTypeID other)
    {    	
    	return first.ID==other.ID;
    }

	public override int GetHashCode()
	{
		// IDs above int.MaxValue wrap to negative hash codes, but equal IDs still hash equally.
		return (int)ID;
	}

	public int GetHashCode(CubeTypeID obj)
	{
    	return (int)ID;
	}
	
	public override string ToString()
	{
		return ID.ToString();
	}
	
	public static explicit operator uint(CubeTypeID id)
	{
		return id.ID;
	}

    public static implicit operator CubeTypeID(uint id)
    {
        return new CubeTypeID(id);
    }
    
    public static bool operator !=(CubeTypeID id, CubeTypeID other)
    {
        return !(id.ID == other.ID);
    }
    
    public static bool operator !=(CubeTypeID id, uint other)
    {
        return !(id.ID == other);
    }

    public static bool operator ==(CubeTypeID id, CubeTypeID other)
    {
        return id.ID == other.ID;
    }

    /// <summary>
    /// Comparing directly with a uint avoids building a CubeTypeID for the right-hand side.
    /// </summary>
    public static bool operator ==(CubeTypeID id, uint other)
    {
        return id.ID == other;
    }
}
