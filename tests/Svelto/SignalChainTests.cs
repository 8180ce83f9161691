using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// A button's signal reaches the listeners of the object it names: Send stops there, while the
    /// listeners below it are left alone.
    /// </summary>
    public class SignalChainTests
    {
        public SignalChainTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void AButtonSendsItsSignalToTheListenerItNames()
        {
            var panel = new GameObject("Panel");
            panel.AddComponent<UIHidePanelListener>();
            var subPanel = new GameObject("SubPanel");
            subPanel.transform.parent = panel.transform;
            subPanel.AddComponent<UIHidePanelListener>();
            var button = new GameObject("Button").AddComponent<UIGenericButtonBroadcaster>();
            button.listener = panel.transform;
            button.buttonType = ButtonType.HideAPanel;
            EngineHost.RunFrames(1);

            button.OnClick();

            Assert.False(panel.activeSelf);
            Assert.True(subPanel.activeSelf);
        }
    }
}
