/*
 * Shows CPU load against CPU power as a label such as 120/100W and as a fill slider. The injected
 * event source calls the change handlers, which cache the latest value and redraw through
 * UpdateHUD. The label turns invalidColor when load exceeds power.
 */
using System.Text;
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
    public sealed class HUDCPUPowerGauge : MonoBehaviour
    {
        public UILabel cpuPowerLabel;
        public UISlider cpuPowerSlider;
        public UISlider cpuMinSlider;

        public Color validColor = Color.white;
        public Color invalidColor = new Color(0.9137f, 0f, 0f);

        private StringBuilder _sb = new StringBuilder();
        private static int _internalAvailableId;
        private int _internalId;

        private uint _localCPUPower;
        private uint _localCPULoad;

        [Inject]
        internal IUintEventSource cpuPower
        {
            private get;
            set;
        }

        [Inject]
        internal ITierData tierData
        {
            private get;
            set;
        }

        [Inject]
        internal ISelectionSource robotTier
        {
            private get;
            set;
        }

        private void Awake()
        {
            // Each instance takes the next value of a counter shared by all instances, so the
            // first gets 1 and the second gets 2.
            _internalId = _internalAvailableId = ++_internalAvailableId;
        }

        private void Start()
        {
            // A zero X scale collapses the minimum slider horizontally.
            cpuMinSlider.transform.localScale = new Vector3(0, 1, 1);

            cpuPower.AddCPUPowerListener(OnCPUPowerChange);
            cpuPower.AddCPULoadListener(OnCPULoadChange);
        }

        private void OnCPUPowerChange(uint a)
        {
            _localCPUPower = a;
            UpdateHUD();
        }

        private void OnCPULoadChange(uint a)
        {
            _localCPULoad = a;
            UpdateHUD();
        }

        private void UpdateHUD()
        {
            cpuPowerLabel.text = GetCPULoadString();
            if (_localCPULoad > _localCPUPower)
            {
                cpuPowerLabel.color = invalidColor;
            }
            else
            {
                cpuPowerLabel.color = validColor;
            }

            // Fill is load over power, clamped to 0..1; a load of 150 on 100 power gives 1.5,
            // which shows as full.
            cpuPowerSlider.value = Mathf.Clamp01(_localCPULoad / (float)_localCPUPower);
        }

        private string GetCPULoadString()
        {
            // Resetting the length reuses the builder's buffer on every redraw.
            _sb.Length = 0;
            _sb.Append(_localCPULoad);
            _sb.Append('/');
            _sb.Append(_localCPUPower);
            _sb.Append("W");
            return _sb.ToString();
        }
    }
}
