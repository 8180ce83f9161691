/*
 * NGUI view of the respawn wait time: hands itself to the wait time controller on Start; shows
 * the remaining time as text and as the fill of a sprite, and plays a tick sound each second.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDWaitTimeView : MonoBehaviour
{
    public UILabel timeLabel;
    public UISprite timeSprite;
    public string tickSound;

    [Inject]
    internal HudWaitTimeController waitTimeController { private get; set; }

    public void Start()
    {
        waitTimeController.WaitTimeView = this;
    }

    public void UpdateLabel(string label)
    {
        timeLabel.text = label;
    }

    public void UpdateSprite(float fill)
    {
        timeSprite.fillAmount = fill;
    }

    public void AnimateSprite(float fill)
    {
        timeSprite.fillAmount = fill;
    }

    public void PlaySound()
    {
        Fabric.EventManager.Instance.PostEvent(tickSound, Fabric.EventAction.PlaySound);
    }
}
