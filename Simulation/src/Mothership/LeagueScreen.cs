/*
 * Shows the player's league and star count, or a warning panel in place of both. After injection,
 * the screen registers with the league screen controller and hides itself at once. The setters
 * toggle child objects by index. Show, Hide and IsActive keep _isActive in step with the object's
 * active state.
 */
namespace Mothership
{
    using Svelto.IoC;
    using UnityEngine;

    public sealed class LeagueScreen : MonoBehaviour, IDependencyAware
    {
        [Inject]
        internal ILeagueScreenController leagueScreenController { private get; set; }

        private bool _isActive;
        public GameObject panelStars;
        public GameObject panelLeague;
        public GameObject panelWarningMessage;
        public GameObject[] stars;
        public GameObject[] leagues;

        void IDependencyAware.OnDependenciesInjected()
        {
            this.leagueScreenController.SetLeagueScreen(this);
            // The screen hides itself right after registering, so it stays hidden until the
            // controller calls Show.
            this.Hide();
        }

        public void SetLeague(uint league)
        {
            // The counter is the element index, compared with the requested league.
            uint x = 0;
            foreach (GameObject obj2 in this.leagues)
            {
                // Only the element whose index equals league is shown. A league value past the end
                // of the array leaves every league object hidden.
                if (x == league)
                {
                    obj2.SetActive(true);
                }
                else
                {
                    obj2.SetActive(false);
                }
                x++;
            }
        }

        public void SetHasPlayed(bool hasPlayed)
        {
            // The stars and league panels are shown together, opposite the warning panel, so
            // exactly one of the two views is visible.
            if (hasPlayed)
            {
                this.panelStars.SetActive(true);
                this.panelLeague.SetActive(true);
                this.panelWarningMessage.SetActive(false);
            }
            else
            {
                this.panelStars.SetActive(false);
                this.panelLeague.SetActive(false);
                this.panelWarningMessage.SetActive(true);
            }
        }

        public void SetStars(uint number)
        {
            uint x = 0;
            foreach (GameObject obj2 in this.stars)
            {
                // Stars are filled from the front: number 3 with five stars turns on indexes 0 to
                // 2 and off 3 and 4. Zero hides all of them, and a number above the count shows
                // them all.
                if (x < number)
                {
                    obj2.SetActive(true);
                }
                else
                {
                    obj2.SetActive(false);
                }
                x++;
            }
        }

        public void Show()
        {
            this._isActive = true;
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this._isActive = false;
            base.gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return this._isActive;
        }
    }
}
