/*
 * Shows one league award badge panel with an opening clip and hides it with a closing clip that
 * reports back when it ends. Once dependencies are injected, the screen hands itself to the badge
 * awards controller. Show activates the object, picks the badge panel and plays the opening clip.
 * PlayHideAnimation either cuts the opening clip short or plays the closing clip and runs a
 * coroutine that calls the supplied action when that clip stops. _isActive is set by the show
 * path, cleared by Hide and read by Start and IsActive.
 */
namespace Mothership
{
    using Fabric;
    using Svelto.IoC;
    using System;
    using System.Collections;
    using UnityEngine;

    public class LeagueRewardBadgeUnlockScreen : MonoBehaviour, IDependencyAware
    {
        [Inject]
        internal ILeagueBadgeAwardsController leagueBadgeAwardsController { private get; set; }

        public GameObject[] panelsLeagueAwardBadges;
        /// <summary>
        /// Both clip names start as the same looked-up string, and values set on the component in
        /// the Unity inspector replace these initial values.
        /// </summary>
        public string openingAnimationName = ResourceStrings.Lookup(-700115460);
        public string closingAnimationName = ResourceStrings.Lookup(-700115460);
        private bool _isActive;
        /// <summary>
        /// The cached legacy Animation component is filled by Start or on first show, so
        /// PlayHideAnimation needs one of those to have run first.
        /// </summary>
        private Animation _animation;

        void IDependencyAware.OnDependenciesInjected()
        {
            this.leagueBadgeAwardsController.SetBadgeScreen(this);
        }

        private void PlayShowAnimation()
        {
            // Show can run before Start on an object that was inactive, so the component is
            // fetched here if Start has not yet cached it.
            if (this._animation == null)
            {
                this._animation = base.GetComponent<Animation>();
            }
            // The flag is set before the object's first Start runs, which stops Start from
            // deactivating a screen that Show has just opened.
            this._isActive = true;
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700070443), EventAction.PlaySound);
            this._animation.Play(this.openingAnimationName);
        }

        public void PlayHideAnimation(Action a)
        {
            // A hide request while the opening clip still plays only takes the opening branch: the
            // closing clip, its sound and the callback are started only when the opening clip is
            // not playing.
            if (this._animation.IsPlaying(this.openingAnimationName))
            {
                // Setting the clip time to its length moves the opening clip to its last frame, so
                // it finishes on the next animation update.
                this._animation[this.openingAnimationName].time = this._animation[this.openingAnimationName].length;
            }
            else
            {
                EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700070604), EventAction.PlaySound);
                this._animation.Play(this.closingAnimationName);
                // The coroutine belongs to this MonoBehaviour, so deactivating the object before
                // the closing clip ends stops it and the action is not called.
                base.StartCoroutine(this.CloseAnimationEndMonitor(a));
            }
        }

        public void Show(int badgeNumber)
        {
            // The object is activated before the badge and clip are set so that Start and the
            // Animation component can run on it.
            base.gameObject.SetActive(true);
            this.SetBadgeVisibility(badgeNumber);
            this.PlayShowAnimation();
        }

        private IEnumerator CloseAnimationEndMonitor(Action a)
        {
            // Polls once per frame until the closing clip stops, then invokes the callback exactly
            // once.
            while (this._animation.IsPlaying(this.closingAnimationName))
            {
                yield return null;
            }
            a();
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
            this._isActive = false;
        }

        public bool IsActive()
        {
            return this._isActive;
        }

        private void Start()
        {
            this._animation = base.GetComponent<Animation>();
            // Deactivating here means the first Start runs only once the object has been
            // activated, after which it hides itself again unless Show has already run.
            if (!this._isActive)
            {
                base.gameObject.SetActive(false);
            }
        }

        private void SetBadgeVisibility(int badgeNumber)
        {
            // Exactly one panel ends up active when badgeNumber is in range. For example, with 4
            // panels and badgeNumber 2, only index 2 is shown. A negative or too large number
            // hides them all.
            for (uint i = 0; i < this.panelsLeagueAwardBadges.Length; i++)
            {
                if (badgeNumber == i)
                {
                    this.panelsLeagueAwardBadges[i].SetActive(true);
                }
                else
                {
                    this.panelsLeagueAwardBadges[i].SetActive(false);
                }
            }
        }
    }
}
