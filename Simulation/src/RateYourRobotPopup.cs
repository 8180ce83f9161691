/*
 * The pop-up that asks the player to rate the robot they just played: it shows the robot's name
 * and thumbnail, takes a rating and a reaction, and Confirm in its chain hands both to the
 * controller's listener and closes; Cancel closes without rating.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class RateYourRobotPopup : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal RateYourRobotController controller { private get; set; }

    public UILabel robotName;
    public UITexture thumbnail;

    public event Action<uint, uint> OnRatingConfirmedEvent = delegate { };

    private uint _rating;
    private uint _reaction;

    void IDependencyAware.OnDependenciesInjected()
    {
        controller.BindRatingPopup(this);
        base.gameObject.SetActive(false);
    }

    public void Show(string name)
    {
        robotName.text = name;
        _rating = 0;
        _reaction = 0;
        base.gameObject.SetActive(true);
    }

    public void ShowThumbnail(Texture2D texture)
    {
        thumbnail.mainTexture = texture;
    }

    public void SetRating(uint rating)
    {
        _rating = rating;
    }

    public void SetReaction(uint reaction)
    {
        _reaction = reaction;
    }

    public void Listen(object message)
    {
        if (message is ButtonType)
        {
            switch ((ButtonType)message)
            {
                case ButtonType.Confirm:
                    OnRatingConfirmedEvent(_rating, _reaction);
                    base.gameObject.SetActive(false);
                    break;
                case ButtonType.Cancel:
                    base.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
