using System;
using UnityEngine;
using Xunit;

// Premium (job 10): in the garage the player opens the premium screen with its shortcut key, picks a pack and
// buys it. Premium time costs Galaxy Cash, which is bought with real money; the payment stand-in never takes a
// payment, so the player has none and the screen answers with its not-enough-money dialog.
namespace Tests.Garage
{
public class Garage10Tests : IDisposable
{
    BuyPremiumView view;

    public Garage10Tests()
    {
        GarageLogIn.Start();
        GarageScene.Build(root =>
        {
            // the premium screen with its six packs' labels and boxes
            view = (BuyPremiumView)EngineHost.AddSceneObject(root, typeof(BuyPremiumView));
            view.priceLabels = Widgets<UILabel>(6);
            view.timeLabels = Widgets<UILabel>(6);
            view.checkboxGroup.checkboxes = Widgets<UIToggle>(6);
        });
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
        GarageLogIn.LogIn("premium-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        GarageRoot.Press(-700088921);
        Assert.True(Frames.RunUntil(() => view.IsActive(), 10), "the premium screen never opened");

        view.checkboxGroup.checkboxes[2].value = true;
        view.Listen(ButtonType.Purchase);
        Assert.True(Frames.RunUntil(() => view.notEnoughMoneyDialog.gameObject.activeSelf, 20), "no not-enough-money dialog\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.False(view.confirmDialog.gameObject.activeSelf);
    }
}
}
