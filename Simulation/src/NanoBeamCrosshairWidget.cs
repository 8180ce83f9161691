/*
 * Crosshair for the nano beam, built from the widget's nano beam sprites, that also shows or hides
 * a range indicator on each update.
 */
using UnityEngine;

internal sealed class NanoBeamCrosshairWidget : CrosshairController
{
    private GameObject rangeIndicator;
    private bool isFlagged;

    internal NanoBeamCrosshairWidget(CrosshairWidget widget, CrosshairController2 controller, float value) : base(widget.NanoBeamCrosshair.Default, widget.NanoBeamCrosshair.Damage, widget.NanoBeamCrosshair.ShieldHit, widget.NanoBeamCrosshair.NoFire, null, controller, widget, value)
    {
        this.rangeIndicator = widget.NanoBeamCrosshair.RangeIndicator;
    }

    internal override void Update()
    {
        base.Update();
        this.updateRangeIndicator();
    }

    private void updateRangeIndicator()
    {
        // Comparing against the cached flag means SetActive runs only when the flag changes, not
        // every frame.
        if (this.registry.IsFlagged() != this.isFlagged)
        {
            this.isFlagged = this.registry.IsFlagged();
            this.rangeIndicator.SetActive(this.isFlagged);
        }
    }
}
