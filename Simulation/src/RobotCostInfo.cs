/*
 * Holds the selection state for one shop item: its record, a selected flag, a loading flag, a
 * float progress value, an item view and a thumbnail texture. Each value has a plain get/set pair.
 * The constructor stores the record and clears the flags and references.
 */
using Mothership;
using UnityEngine;

internal sealed class RobotCostInfo
{
    private ItemRecord2 _robotShopCommunityView;

    private bool _tabChangedBySelection;

    private bool _screenShotInstantiated;

    private float _timeElapsedSinceScreenShootInstantiated;

    private RobotShopCommunityItemView _communityItemViewForScreenShot;

    private Texture2D _texture;

    /// <summary>
    /// Whether the viewing player submitted this robot.
    /// </summary>
    public bool IsOwnedByViewer { get; set; }

    /// <summary>
    /// Whether the robot's level is at or below the viewing player's.
    /// </summary>
    public bool IsPremiumUnderdog { get; set; }

    public RobotCostInfo(ItemRecord2 robotShopCommunityViewMono)
    {
        SetView(robotShopCommunityViewMono);
        SetSelected(false);
        SetLoading(false);
        SetItemView(null);
        SetThumbnail(null);
    }

    /// <summary>
    /// This setter is private and called only from the constructor, so the record cannot change
    /// after construction.
    /// </summary>
    private void SetView(ItemRecord2 robotShopCommunityView)
    {
        _robotShopCommunityView = robotShopCommunityView;
    }

    public ItemRecord2 GetItemData()
    {
        return _robotShopCommunityView;
    }

    public bool IsSelected()
    {
        // Reads _tabChangedBySelection, the same field SetSelected writes. The names differ, but
        // the pair still works as one flag.
        return _tabChangedBySelection;
    }

    public void SetSelected(bool selection)
    {
        _tabChangedBySelection = selection;
    }

    public bool IsLoading()
    {
        return _screenShotInstantiated;
    }

    public void SetLoading(bool state)
    {
        _screenShotInstantiated = state;
    }

    /// <summary>
    /// The constructor does not set progress, so this returns 0 until SetProgress is called.
    /// </summary>
    public float GetProgress()
    {
        return _timeElapsedSinceScreenShootInstantiated;
    }

    public void SetProgress(float time)
    {
        _timeElapsedSinceScreenShootInstantiated = time;
    }

    public RobotShopCommunityItemView GetItemView()
    {
        return _communityItemViewForScreenShot;
    }

    public void SetItemView(RobotShopCommunityItemView communityItemView)
    {
        _communityItemViewForScreenShot = communityItemView;
    }

    public Texture2D GetThumbnail()
    {
        return _texture;
    }

    public void SetThumbnail(Texture2D texture)
    {
        _texture = texture;
    }
}
