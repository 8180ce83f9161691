using Mothership;
using Mothership.Garage;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class RateYourRobotController
{
    // Dependencies
    [Svelto.IoC.Inject]
    internal GarageController GarageData { private get; set; }
    [Svelto.IoC.Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }
    [Svelto.IoC.Inject]
    internal RobotShopLoadingPresenter LoadingPresenter { private get; set; } // We reuse the loading indicator from the shop
    [Svelto.IoC.Inject]
    internal ThumbnailService ThumbnailService { private get; set; }

    public void BindRatingPopup(RateYourRobotPopup popup)
    {
        ratingPopup = popup;
        ratingPopup.OnRatingConfirmedEvent += this.OnRatingConfirmed;
    }

    public bool IsRatingPopupActive()
    {
        return ratingPopup.gameObject.activeSelf;
    }

    public void ShowThumbnailPopup()
    {
        if (GarageData.GetCanBeRated())
        {
            string texturePath = GarageThumbnailController.ComputeThumbnailKey(GarageData.GetUniqueSlotId().ToString());
            ThumbnailService.RequestGarageThumbnail(texturePath, delegate (Texture2D thumbnail)
            {
                ratingPopup.ShowThumbnail(thumbnail);
            }, Mothership.Garage.Thumbnail.ThumbnailType.Garage);
            ratingPopup.Show(GarageData.GetSlotName());
        }
    }

    private void OnRatingConfirmed(uint rating, uint reaction)
    {
        LoginData ratingData = new LoginData();
        ratingData.userId = GarageData.GetCurrentSlot();
        ratingData.name = rating;
        ratingData.clientVersion = reaction;

        LoadingPresenter.NotifyLoading();

        ServiceRequestMarker ratingService = this.RequestFactory.Create<ServiceRequestMarker, LoginData>(ratingData);
        ratingService.SetAnswer(new ServiceAnswer<bool>(delegate
        {
            this.OnRatingDone();
        }, delegate (ServiceBehaviour behaviour)
        {
            this.OnRatingDone();
        }));
        ratingService.Execute();
    }

    private void OnRatingDone()
    {
        GarageData.SetCanBeRated(false);
        LoadingPresenter.NotifyLoadingDone();
    }

    // Members
    private RateYourRobotPopup ratingPopup = null;
}
