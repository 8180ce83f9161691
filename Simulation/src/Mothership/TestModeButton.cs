/*
 * On a click, records test mode as the desired game mode, then toggles the test-mode screen
 * through the screen manager.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
    public class TestModeButton : MonoBehaviour
    {
        [Inject]
        internal GuiScreenManager guiInputController { private get; set; }

        [Inject]
        internal GameModeProvider desiredGameMode { private get; set; }

        private void OnClick()
        {
            desiredGameMode.SelectGameMode(GameModeType.TestMode);
            guiInputController.SetScreenState(GuiScreens.TestMode, GuiInputType.Toggle);
        }
    }
}
