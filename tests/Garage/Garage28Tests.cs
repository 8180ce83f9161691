using System;
using Mothership;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Level-up (job 28): a level-up the game services hold for the player is asked for by the level-up screen,
// bound as the garage binds it; once the level's unlocks are in, the screen opens through the screen manager
// on the level reached and the new CPU maximum.
namespace Tests.Garage
{
public class Garage28Tests : IDisposable
{
    public Garage28Tests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    /// <summary>
    /// The level-up screen and what it needs, bound as the garage binds them, with its view injected.
    /// </summary>
    static LevelUpScreenPresenter BindLevelUpScreen(out LevelUpMothershipWidget widget)
    {
        var container = new ContextContainer(new Tests.Svelto.ContainerTests.Notifier());
        var factory = new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy());
        container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
        container.Bind<IWallet>().AsSingle<Wallet>();
        container.Bind<ICubeTypeCatalog>().AsSingle<CubeTypeRegistry>();
        container.Bind<IUnlockedItemsData>().AsSingle<UnlockedItemsData>();
        container.Bind<IUintEventSource>().AsSingle<PlayerLevelProgress>();
        container.Bind<ICursorMode>().AsSingle<CursorMode>();
        container.BindSelf<NameCatalog>();
        container.BindSelf<GuiScreenManager>();
        container.BindSelf<GameStateProvider>();
        container.BindSelf<BlurEffectToggle>();
        container.BindSelf<InfoScreenPresenter>();
        container.BindSelf<CallbackList>();
        container.BindSelf<LevelUpUnlocker>();
        container.BindSelf<LevelUpScreenPresenter>();
        LevelUpScreenPresenter presenter = container.Build<LevelUpScreenPresenter>();
        container.Build<GuiScreenManager>().RegisterScreens(new IGuiScreen[] { presenter });

        widget = factory.Build("LevelUpScreen").AddComponent<LevelUpMothershipWidget>();
        widget.openingAnimationName = "open";
        widget.closingAnimationName = "close";
        container.Inject<MonoBehaviour>(widget);
        return presenter;
    }

    [Fact]
    public void ALevelUpTheServicesHoldOpensTheLevelUpScreen()
    {
        string user = "levelup-" + Guid.NewGuid().ToString("N");
        LevelUps.Grant(user, 5, 1200, 3);
        GaragePlayer.SignIn(user);
        LevelUpMothershipWidget widget;
        LevelUpScreenPresenter presenter = BindLevelUpScreen(out widget);

        presenter.RequestLevelUp();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up never settled");
        presenter.ShowLevelUp();

        Assert.True(presenter.IsActive());
        Assert.Equal("5", widget.levelLabel.text);
        Assert.True(widget.cpuPage.activeSelf);
        Assert.Equal("1200", widget.cpuLabel.text);
    }

    [Fact]
    public void WithNoLevelUpTheScreenStaysClosed()
    {
        GaragePlayer.SignIn("levelup-" + Guid.NewGuid().ToString("N"));
        LevelUpMothershipWidget widget;
        LevelUpScreenPresenter presenter = BindLevelUpScreen(out widget);

        presenter.RequestLevelUp();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the answer never came");
        presenter.ShowLevelUp();

        Assert.False(presenter.IsActive());
    }
}
}
