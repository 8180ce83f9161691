/*
 * Fills one garage bay button from a GarageSlotDependency: bay number, vehicle name, rating text
 * and reward marker, with the bay title shown until ShowThumbnail swaps in an image. SetData also
 * plays a select or deselect animation, but only when the selection state actually changes.
 */
using UnityEngine;


public sealed class GarageSlot : MonoBehaviour
{
    /// <summary>
    /// The format for the bay number displayed on the garage screen
    /// </summary>
    private const string bayNumberFormat = "D2";
    public UILabel smallLabel;
    public UILabel smallLabelTitle;
    public UILabel smallx2Label;
    public UIButtonBroadcasterUInt buttonBroadcaster;
    public UILabel robotNameLabel;
    public UILabel robotRankingLabel;

    public UITexture smallThumbnail;

    public uint slotId
    {
        get
        {
            return _slotId;
        }
        set
        {
            _slotId = value;
        }
    }
    public void ShowThumbnail(Texture2D thumbnail)
    {
        this.smallThumbnail.gameObject.SetActive(true);
        this.smallThumbnail.mainTexture = thumbnail;
        this.smallLabelTitle.gameObject.SetActive(false);
    }
    public void SetData(GarageSlotDependency dependency, string weight, bool isSelected, int i)
    {
        this.slotId = dependency.garageSlot;
        // i is zero-based and D2 pads to two digits, so i = 0 shows "01" and i = 11 shows "12";
        // three-digit bays print unpadded.
        this.smallLabel.text = (i + 1).ToString(bayNumberFormat);
        this.smallLabelTitle.text = (i + 1).ToString(bayNumberFormat);
        this.smallLabelTitle.gameObject.SetActive(true);
        this.smallThumbnail.gameObject.SetActive(false);
        this.smallx2Label.enabled = dependency.canBeRewarded;
        // The button sends this slot id, not the bay index, when clicked.
        this.buttonBroadcaster.sendValue = _slotId;
        this.robotNameLabel.text = dependency.name;
        this.robotRankingLabel.text = weight;
        if (_animation == null)
        {
            _animation = GetComponent<Animation>();
        }
        // _IsSelected starts false, so a slot first filled as unselected plays no animation.
        if (_IsSelected != isSelected)
        {
            string animationToPlay;
            if (isSelected)
                animationToPlay = "onSelected";
            else
                animationToPlay = "onDeselected";
            // Stopping first lets the new clip restart cleanly even if the other one is still
            // running.
            if (_animation.isPlaying)
                _animation.Stop();
            _animation.Play(animationToPlay);
            _IsSelected = isSelected;
        }
    }
    uint _slotId;
    Animation _animation;
    private bool _IsSelected;
}
