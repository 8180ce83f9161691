using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ItemRecord2
{
    private DamageCalculator group;

    private uint id;

    private string name;

    private string description;

    private string code;

    private uint rank;

    private uint version;

    private double price;

    private double combatRating;

    private uint level;

    private uint powerBonus;

    private DateTime createdAt;

    private bool isActive;

    private string thumbnailData;

    private DateTime expiresAt;

    private uint quantity;

    private uint appearanceRating;

    private uint slot;

    private uint tier;

    private uint score;

    private bool isMember;

    private bool isHidden;

    private string iconName;

    private string colorHex;

    private double discount;

    private bool isFeatured;

    private string notes;

    private bool isVisible;

    /// <summary>
    /// Fields are read in a fixed order that must match the server's message exactly. index is
    /// advanced by ref, so the caller can read the next record right after this one.
    /// </summary>
    public ItemRecord2(PlayerEvriVex.Message message, ref uint index)
    {
        this.SetId(message.GetUInt(index++));
        this.SetName(message.GetString(index++));
        this.SetDescription(message.GetString(index++));
        this.SetCode(message.GetString(index++));
        this.SetPrice(message.GetDouble(index++));
        this.SetCombatRating(message.GetDouble(index++));
        this.SetLevel(message.GetUInt(index++));
        this.SetRank(message.GetUInt(index++));
        this.PowerBonus = message.GetUInt(index++);
        // The long is a tick count (100 ns units) offset from the current UTC time, so a record's
        // times move with the local clock at parse time.
        TimeSpan timeSpan = new TimeSpan(message.GetLong(index++));
        this.SetCreatedAt(DateTime.UtcNow + timeSpan);
        this.SetIsActive(message.GetBoolean(index++));
        this.SetThumbnailData(message.GetString(index++));
        TimeSpan timeSpan2 = new TimeSpan(message.GetLong(index++));
        this.SetExpiresAt(DateTime.UtcNow + timeSpan2);
        this.SetQuantity(message.GetUInt(index++));
        this.SetAppearanceRating(message.GetUInt(index++));
        this.SetSlot(message.GetUInt(index++));
        this.SetTier(message.GetUInt(index++));
        this.SetScore(message.GetUInt(index++));
        this.SetIsMember(message.GetBoolean(index++));
        this.SetIsHidden(message.GetBoolean(index++));
        this.SetIconName(message.GetString(index++));
        this.SetColorHex(message.GetString(index++));
        this.SetDiscount(message.GetDouble(index++));
        this.SetIsFeatured(message.GetBoolean(index++));
        this.SetNotes(message.GetString(index++));
        this.SetIsVisible(message.GetBoolean(index++));
    }

    private void SetId(uint value)
    {
        this.id = value;
    }

    public uint GetId()
    {
        return this.id;
    }

    private void SetName(string value)
    {
        this.name = value;
    }

    public string GetName()
    {
        return this.name;
    }

    private void SetDescription(string value)
    {
        this.description = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    private void SetCode(string value)
    {
        this.code = value;
    }

    public string GetCode()
    {
        return this.code;
    }

    private void SetRank(uint value)
    {
        this.rank = value;
    }

    public uint GetRank()
    {
        return this.rank;
    }

    /// <summary>
    /// Version is not read from the message. It stays 0 until set.
    /// </summary>
    public void SetVersion(uint value)
    {
        this.version = value;
    }

    public uint GetVersion()
    {
        return this.version;
    }

    private void SetPrice(double value)
    {
        this.price = value;
    }

    public double GetPrice()
    {
        return this.price;
    }

    private void SetCombatRating(double value)
    {
        this.combatRating = value;
    }

    public double GetCombatRating()
    {
        return this.combatRating;
    }

    private void SetLevel(uint value)
    {
        this.level = value;
    }

    public uint GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// The robot's power bonus percent; the shop caps it at the tier's power-to-weight maximum.
    /// </summary>
    public uint PowerBonus
    {
        get { return this.powerBonus; }
        set { this.powerBonus = value; }
    }

    private void SetCreatedAt(DateTime value)
    {
        this.createdAt = value;
    }

    public DateTime GetCreatedAt()
    {
        return this.createdAt;
    }

    private void SetIsActive(bool value)
    {
        this.isActive = value;
    }

    public bool GetIsActive()
    {
        return this.isActive;
    }

    private void SetThumbnailData(string value)
    {
        this.thumbnailData = value;
    }

    /// <summary>
    /// The key the robot's thumbnail is fetched under.
    /// </summary>
    public string GetThumbnailData()
    {
        return this.thumbnailData;
    }

    private void SetExpiresAt(DateTime value)
    {
        this.expiresAt = value;
    }

    public DateTime GetExpiresAt()
    {
        return this.expiresAt;
    }

    private void SetQuantity(uint value)
    {
        this.quantity = value;
    }

    public uint GetQuantity()
    {
        return this.quantity;
    }

    private void SetAppearanceRating(uint value)
    {
        this.appearanceRating = value;
    }

    public double GetAppearanceRating()
    {
        return this.appearanceRating;
    }

    private void SetSlot(uint value)
    {
        this.slot = value;
    }

    public uint GetSlot()
    {
        return this.slot;
    }

    private void SetTier(uint value)
    {
        this.tier = value;
    }

    public uint GetTier()
    {
        return this.tier;
    }

    private void SetScore(uint value)
    {
        this.score = value;
    }

    public uint GetScore()
    {
        return this.score;
    }

    private void SetIsMember(bool value)
    {
        this.isMember = value;
    }

    /// <summary>
    /// A member-only robot.
    /// </summary>
    public bool IsMember()
    {
        return this.isMember;
    }

    /// <summary>
    /// Created by the player viewing it: its creator is the logged-in user.
    /// </summary>
    public bool IsSelfCreated()
    {
        return this.GetCode() == ServiceLocator.GetInstance().GetUserName();
    }

    private void SetIsHidden(bool value)
    {
        this.isHidden = value;
    }

    public bool GetIsHidden()
    {
        return this.isHidden;
    }

    private void SetIconName(string value)
    {
        this.iconName = value;
    }

    public string GetIconName()
    {
        return this.iconName;
    }

    private void SetColorHex(string value)
    {
        this.colorHex = value;
    }

    public string GetColorHex()
    {
        return this.colorHex;
    }

    private void SetDiscount(double value)
    {
        this.discount = value;
    }

    public double GetDiscount()
    {
        return this.discount;
    }

    private void SetIsFeatured(bool value)
    {
        this.isFeatured = value;
    }

    public bool GetIsFeatured()
    {
        return this.isFeatured;
    }

    private void SetNotes(string value)
    {
        this.notes = value;
    }

    public string GetNotes()
    {
        return this.notes;
    }

    private void SetIsVisible(bool value)
    {
        this.isVisible = value;
    }

    public bool GetIsVisible()
    {
        return this.isVisible;
    }

    /// <summary>
    /// Null until ResolveGroup has been called.
    /// </summary>
    public DamageCalculator GetGroup()
    {
        return this.group;
    }

    /// <summary>
    /// The group is only set by this call. Until then GetGroup returns null. It is resolved from
    /// the rank.
    /// </summary>
    public void ResolveGroup(List<DamageCalculator> icons)
    {
        this.group = TierLookup.FindTierByValue(icons, this.GetRank());
    }
}
