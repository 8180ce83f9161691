/*
 * Controls whether the tech tree screen is visible and passes show and refresh requests to a
 * TechTreeLayout among its children. Start hands this object to the injected display and hides the
 * screen, so the screen begins inactive. A refresh requested while the layout cannot be found is
 * remembered and applied on the next Show, after the layout has been shown.
 */
namespace Mothership
{
    using Svelto.IoC;
    using UnityEngine;

    public sealed class TechTree : MonoBehaviour
    {
        private bool _isActive;
        private bool _refresh;
        private TechTreeScreen _techTreeDisplay;

        private void Start()
        {
            this.techTreeDisplay.techTree = this;
            this.Hide();
        }

        [Inject]
        internal TechTreeScreen techTreeDisplay
        {
            private get
            {
                return _techTreeDisplay;
            }

            set
            {
                _techTreeDisplay = value;
            }
        }

        public void Show()
        {
            _isActive = true;
            base.gameObject.SetActive(true);
            TechTreeLayout layout = base.gameObject.GetComponentInChildren<TechTreeLayout>();
            if (layout != null)
            {
                layout.ShowTechTree();
                if (_refresh)
                {
                    layout.RefreshTechTree();
                    _refresh = false;
                }
            }
            AnalyticsTracker.TrackTutorialComplete();
        }

        public void Hide()
        {
            _isActive = false;
            base.gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return _isActive;
        }

        internal void Refresh()
        {
            // GetComponentInChildren skips inactive objects, so while the screen is hidden this
            // finds nothing and the refresh is deferred to Show.
            TechTreeLayout layout = base.gameObject.GetComponentInChildren<TechTreeLayout>();
            if (layout != null)
            {
                layout.RefreshTechTree();
            }
            else
            {
                _refresh = true;
            }
        }
    };
}
