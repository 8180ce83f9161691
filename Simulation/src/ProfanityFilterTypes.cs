/*
 * Data types for a character-based profanity filter. ProfanityAlternative pairs a character with
 * an alternative character, and ProfanityNode is a tree node holding one character, a terminator
 * flag and its child nodes. Both types hash by their character and compare equal by that one
 * character alone. As a result, hash-based collections and List lookups treat two entries with the
 * same character as the same entry.
 */
using System.Collections.Generic;
using System;

#region ProfanityAlternative
public class ProfanityAlternative
{
    public char key;
    public char alt;

    public ProfanityAlternative(char key, char alt)
    {
        this.key = key;
        this.alt = alt;
    }

    public override int GetHashCode()
    {
        // A char converts to its code value, so 'a' hashes to 97. The alt character plays no part
        // in hashing or equality.
        return key;
    }

    public override bool Equals(object other)
    {
        if (other == null) return false;

        ProfanityAlternative otherProfanityAlternative = other as ProfanityAlternative;

        if (otherProfanityAlternative == null)
            return false;

        if (otherProfanityAlternative.key != key)
            return false;

        return true;
    }

    public bool Equals(ProfanityAlternative other)
    {
        if (other == null) return false;

        return key.Equals(other.key);
    }
}
#endregion

#region ProfanityNode
public class ProfanityNode
{
    public char ch;
    public bool terminator = false;

    public List<ProfanityNode> children;

    public ProfanityNode(char ch)
    {
        this.ch = ch;
        this.children = new List<ProfanityNode>();
    }

    public override int GetHashCode()
    {
        return ch;
    }

    public override bool Equals(object other)
    {
        if (other == null) return false;

        ProfanityNode otherNode = other as ProfanityNode;

        if (otherNode == null)
            return false;

        if (otherNode.ch != ch)
            return false;

        return true;
    }

    public bool Equals(ProfanityNode other)
    {
        if (other == null) return false;

        return ch.Equals(other.ch);
    }

}
#endregion
