using System;
using Mothership;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Premium (job 10): buying premium time costs Galaxy Cash, which is bought with real money; the payment stand-in
// never takes a payment, so the player has none and the premium screen, bound as the garage binds it, answers
// a purchase with its not-enough-money dialog once it has asked the wallet for the balance.
namespace Tests.Garage
{
public class Garage10Tests : IDisposable
{
    public Garage10Tests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static T[] Widgets<T>(int count) where T : Component
    {
        T[] widgets = new T[count];
        for (int i = 0; i < count; i++) widgets[i] = new GameObject().AddComponent<T>();
        return widgets;
    }

    [Fact]
    public void BuyingPremiumWithoutGalaxyCashShowsTheNotEnoughMoneyDialog()
    {
        GaragePlayer.SignIn("premium-" + Guid.NewGuid().ToString("N"));

        var notifier = new Tests.Svelto.ContainerTests.Notifier();
        var container = new ContextContainer(notifier);
        var factory = new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy());
        container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<IWallet>().AsSingle<Wallet>();
        container.BindSelf<BuyPremiumScreen>();
        container.BindSelf<BonusModifierService>();
        BonusModifierService premium = container.Build<BonusModifierService>();

        BuyPremiumView view = factory.Build("BuyPremium").AddComponent<BuyPremiumView>();
        view.priceLabels = Widgets<UILabel>(6);
        view.timeLabels = Widgets<UILabel>(6);
        view.checkboxGroup.checkboxes = Widgets<UIToggle>(6);
        view.checkboxGroup.checkboxes[2].value = true;
        container.Inject<MonoBehaviour>(view);
        notifier.NotifyFrameworkInitialized();
        Assert.True(Frames.RunUntil(() => premium.DidPremiumAlreadyStart(), 20), "the premium packs never came");
        container.Build<BuyPremiumScreen>().GetNavigationConfig();

        view.Listen(ButtonType.Purchase);
        Assert.True(Frames.RunUntil(() => view.notEnoughMoneyDialog.gameObject.activeSelf, 20), "no not-enough-money dialog");

        Assert.False(view.confirmDialog.gameObject.activeSelf);
        Assert.False(premium.DidPurchaseFinish());
    }
}
}
