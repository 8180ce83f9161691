/*
 * Each frame, turns shortcut input into screen changes on the GUI screen manager, depending on its
 * shortcut mode. The default mode disables shortcuts completely. AnyKeyClear turns any key press
 * into a request for no screen. Every other mode checks a fixed list of named buttons in order and
 * handles only the first one pressed in that frame.
 */
using Svelto.Ticker;
using UnityEngine;

internal sealed class ShortcutTicker : ITickable, ITickableBase
{
    private GuiScreenManager guiScreenManager;

    public ShortcutTicker(GuiScreenManager guiScreenManager)
    {
        this.guiScreenManager = guiScreenManager;
    }

    public void Tick(float deltaTime)
    {
        // Returning early here also skips every button check below.
        if (guiScreenManager.GetShortCutMode() == default(ShortCutMode))
            return;

        // In this mode the named buttons are never checked, and any key press clears the shortcut
        // with GuiScreens.None.
        if (guiScreenManager.GetShortCutMode() == ShortCutMode.AnyKeyClear)
        {
            if (Input.anyKeyDown)
                guiScreenManager.HandleShortCut(GuiScreens.None);
        }
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118661)))
            guiScreenManager.HandleShortCut(GuiScreens.EnterPlanetDialogue);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118679)))
            guiScreenManager.HandleShortCut(GuiScreens.CubeSelector);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118695)))
            guiScreenManager.HandleShortCut(GuiScreens.CubeDepot);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118346)))
            guiScreenManager.HandleShortCut(GuiScreens.GalaxyCash);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118362)))
            guiScreenManager.HandleShortCut(GuiScreens.Garage);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700088921)))
            guiScreenManager.HandleShortCut(GuiScreens.BuyPremium);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118379)))
            guiScreenManager.HandleShortCut(GuiScreens.Social);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700111107)))
            guiScreenManager.CloseCurrentScreen();
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118394)))
            guiScreenManager.HandleShortCut(GuiScreens.BuildMode);
        else if (PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118281)))
            guiScreenManager.HandleShortCut(GuiScreens.RobotShop);
    }
}
