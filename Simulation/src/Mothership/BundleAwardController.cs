using Svelto.ES.Legacy;

namespace Mothership
{
    /// <summary>
    /// The bundle award screen: it opens and closes the dialog that registers itself here.
    /// </summary>
    public sealed class BundleAwardController : IGuiScreen, IComponent
    {
        public void SetDialog(BundleAwardDialog dialog)
        {
            _dialog = dialog;
            _dialog.Hide();
        }

        public GuiScreens GetScreenType()
        {
            return GuiScreens.BundleAwardDialog;
        }

        public TopBarStyle GetTopBarStyle()
        {
            return TopBarStyle.OffScreen;
        }

        public ShortCutMode GetShortCutMode()
        {
            return ShortCutMode.OnlyEsc;
        }

        public bool IsBackgroundEnabled()
        {
            return true;
        }

        public bool IsModal()
        {
            return true;
        }

        public ScreenResult GetNavigationConfig()
        {
            if (_dialog == null)
                return ScreenResult.NotShown;

            _dialog.Show();
            return ScreenResult.OpenScreen;
        }

        public bool Hide()
        {
            if (_dialog != null)
                _dialog.Hide();
            return true;
        }

        public void EnableBackground(bool enable)
        {
        }

        public bool IsActive()
        {
            return _dialog != null && _dialog.enabled;
        }

        BundleAwardDialog _dialog;
    }
}
