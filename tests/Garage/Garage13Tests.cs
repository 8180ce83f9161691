using System;
using Mothership;
using UnityEngine;
using Xunit;

// Choosing a battle mode (job 13): in the garage, the player opens the planet dialogue with its key and clicks a
// mode's button; the mode is picked and the battle countdown screen opens, which queues for that mode.
namespace Tests.Garage
{
public class Garage13Tests : IDisposable
{
    const int PlanetKey = -700118661;

    public Garage13Tests()
    {
        GarageLogIn.Start(GarageRoot.With(typeof(EnterPlanetDialogue)));
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheClassicButtonOpensTheCountdownForClassicMode()
    {
        GarageLogIn.LogIn("modes-" + Guid.NewGuid().ToString("N"));
        GarageRoot.Open();
        EnterPlanetDialogue dialogue = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<EnterPlanetDialogue>(true);

        GarageRoot.Press(PlanetKey);
        Assert.True(dialogue.IsActive(), "the planet dialogue never opened: " + GarageRoot.Get<GuiScreenManager>().GetShortCutMode());
        UIStandIn.Click(dialogue.classicModeButton.gameObject);

        Assert.Equal(GuiScreens.BattleCountdown, GarageRoot.Get<GuiScreenManager>().GetActiveScreen());
        Assert.Equal(GameModeType.ClassicMode, GarageRoot.Get<GameModeProvider>().GetGameMode());
    }
}
}
