using System;
using System.Linq;

/// <summary>
/// Holds one party's id, title, code and member slots. Only the three-argument constructor marks it
/// initialized and creates the member array, so a default-constructed party has null members.
/// </summary>
internal sealed class Party : ICloneable
{
    private readonly string Id;
    private string Title;
    private string Code;
    private QueueSlot[] Members;
    private bool Initialized;

    public Party()
    {
        Initialized = false;
    }

    public Party(string id, string title, string code)
    {
        Id = id;
        Title = title;
        Code = code;
        Members = new QueueSlot[0];
        Initialized = true;
    }

    public string GetId() => Id;

    public string GetTitle() => Title;

    public void SetTitle(string value) => Title = value;

    public string GetCode() => Code;

    public void SetCode(string value) => Code = value;

    public QueueSlot[] GetMembers() => Members;

    public bool IsInitialized() => Initialized;

    /// <summary>
    /// Counts zero rather than throwing when the member array was never created.
    /// </summary>
    public int GetMemberCount() => GetMembers() != null ? GetMembers().Count() : 0;

    /// <summary>
    /// Adds a member to the array if the collection does not already have a member with the same name,
    /// then sorts the members.
    /// </summary>
    /// <param name="member">Member to add</param>
    public void AddMember(QueueSlot member)
    {
        // Duplicates are matched by playerId, so adding an existing id leaves the array unchanged
        // but still re-sorts it.
        if (!Members.Any(x => x.playerId == member.playerId))
        {
            Array.Resize(ref Members, Members.Length + 1);
            Members[Members.Length - 1] = member;
        }

        // Sort order comes from QueueSlot's own comparison, and Array.Sort throws if QueueSlot
        // does not provide one.
        Array.Sort(Members);
    }

    public void RemoveMember(string name)
    {
        // Returning early here keeps the shorter array from being sized for a name that is not
        // present.
        if (!Members.Any(x => x.playerId == name)) return;

        // Sized for exactly one removal, so each playerId is assumed to appear at most once, which
        // AddMember keeps true.
        QueueSlot[] tmpMembers = new QueueSlot[Members.Length - 1];
        int newIndex = 0;
        foreach (var member in Members)
        {
            if (member.playerId == name) continue;

            tmpMembers[newIndex] = member;
            newIndex++;
        }

        Members = tmpMembers;
    }

    /// <summary>
    /// Replaces the status of a member. Throws an exception if the member does not exist.
    /// </summary>
    /// <param name="name">Name of the member to update</param>
    /// <param name="status">New status of the member</param>
    public void UpdateMemberState(string name, QueueSlot.QueueStatus status)
    {
        if (!Members.Any(x => x.playerId == name))
        {
            throw new Exception(ResourceStrings.Lookup(-700078948));
        }

        QueueSlot existingMember = Members.First(x => x.playerId == name);
        // The slot is replaced with a new QueueSlot at the same index rather than modified in
        // place, so the array order is kept.
        Members[Array.IndexOf(Members, existingMember)] = new QueueSlot(name, status);
    }

    public object Clone()
    {
        // An uninitialized party is returned as itself, not copied, so changes to the "clone"
        // reach the original.
        if (IsInitialized())
        {
            Party clone = new Party(GetId(), GetTitle(), GetCode());

            if (Members != null)
            {
                foreach (QueueSlot originalMember in Members)
                {
                    // Each member is copied into a new QueueSlot, so status changes on the clone
                    // leave the original's members untouched.
                    clone.AddMember(new QueueSlot(originalMember.playerId, originalMember.status));
                }
            }

            return clone;
        }

        return this;
    }

    /// <summary>
    /// Returns a member if it exists within the member collection. Throws an exception
    /// if it is not existing.
    /// </summary>
    /// <param name="name">Member name to find</param>
    /// <returns>Member if found, Exception if not.</returns>
    public QueueSlot FindMember(string name)
    {
        string memberName = name;

        if (Members == null || Members.Length == 0)
        {
            throw new Exception(ResourceStrings.Lookup(-700078854));
        }

        // First throws if members exist but none has this id; the explicit check above only covers
        // an empty or null array.
        return Members.First(member => member.playerId == memberName);
    }

    /// <summary>
    /// Queries if a member already exists within the members array
    /// </summary>
    /// <param name="name">Member name to find</param>
    /// <returns>False/True depending on if the member already exists.</returns>
    public bool HasMember(string name)
    {
        string memberName = name;

        return Members.Any(member => member.playerId == memberName);
    }

    /// <summary>
    /// An uninitialized party counts as local. Otherwise the title is compared to the local user
    /// name, ignoring case.
    /// </summary>
    public bool IsLocal() => !IsInitialized() || Title.Equals(PlatoonController.GetLocalUserName(), StringComparison.CurrentCultureIgnoreCase);

    public string[] GetOtherMemberNames()
    {
        // Unlike IsLocal, this comparison is exact and case-sensitive.
        return Members.Where(a => a.playerId != PlatoonController.GetLocalUserName()).Select(a => a.playerId).ToArray();
    }

    public int CountJoinedMembers()
    {
        // Every status except Invited counts as joined.
        return Members.Where(a => a.status != QueueSlot.QueueStatus.Invited).Count();
    }
}
