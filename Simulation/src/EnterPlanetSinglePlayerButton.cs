/// <summary>
/// When clicked, toggles the practice-mode GUI screen through an injected screen manager.
/// </summary>
public sealed class EnterPlanetSinglePlayerButton : UnityEngine.MonoBehaviour
{
    public EnterPlanetSinglePlayerButton()
    {
    }

    [Svelto.IoC.Inject]
    internal GuiScreenManager guiInputController { private get; set; }

    private void OnClick()
    {
        this.guiInputController.SetScreenState(GuiScreens.PracticeMode, GuiInputType.Toggle);
        return;
    }
}
