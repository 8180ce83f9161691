namespace Mothership
{
    using System;
    using System.Collections;
    using Svelto.IoC;
    using UnityEngine;

    /// <summary>
    /// The level-up screen's view: the reached level, one page per unlocked item and the CPU page
    /// whose counter ticks up to the new maximum. Each animation's callback runs once its clip has
    /// played.
    /// </summary>
    public sealed class LevelUpMothershipWidget : MonoBehaviour, IDependencyAware
    {
        [Inject]
        internal LevelUpScreenPresenter presenter { private get; set; }

        public string openingAnimationName;
        public string closingAnimationName;
        public UILabel levelLabel;
        public GameObject itemPage;
        public UISprite itemSprite;
        public UILabel itemTitle;
        public GameObject cpuPage;
        public UILabel cpuGainLabel;
        public UILabel cpuLabel;
        public float cpuTickSeconds = 1f;

        private Animation _animation;
        private bool _isActive;
        private uint _cpuGain;
        private uint _cpuMax;

        void IDependencyAware.OnDependenciesInjected()
        {
            this.presenter.SetWidget(this);
        }

        public bool IsActive()
        {
            return this._isActive;
        }

        public void SetLevelNumber(uint level)
        {
            this.levelLabel.text = level.ToString();
        }

        public void ShowCubeUnlockedScreen(string spriteName, string title, Action onFirstPageRequested)
        {
            this.Open();
            this.cpuPage.SetActive(false);
            this.SetPage(spriteName, title);
            this.PlayThen(this.openingAnimationName, onFirstPageRequested);
        }

        public void ShowCPUOnlyUnlockedScreen(uint cpuGain, uint cpuMax, Action onShown)
        {
            this.Open();
            this.ShowCpuIncreaseScreen(cpuGain, cpuMax, onShown);
        }

        public void OpenFirstPage()
        {
            this.itemPage.SetActive(true);
        }

        public void ShowNextPage(string spriteName, string title)
        {
            this.SetPage(spriteName, title);
        }

        public void CloseLastPage(Action onClosed)
        {
            this.itemPage.SetActive(false);
            onClosed();
        }

        public void ShowCpuIncreaseScreen(uint cpuGain, uint cpuMax, Action onShown)
        {
            this._cpuGain = cpuGain;
            this._cpuMax = cpuMax;
            this.itemPage.SetActive(false);
            this.cpuPage.SetActive(true);
            this.cpuGainLabel.text = cpuGain.ToString();
            this.cpuLabel.text = (cpuMax - Math.Min(cpuGain, cpuMax)).ToString();
            this.PlayThen(this.openingAnimationName, onShown);
        }

        /// <summary>
        /// The CPU counter counts from the old maximum up to the new one over cpuTickSeconds.
        /// </summary>
        public void StartCpuTicking(Action onDone)
        {
            base.StartCoroutine(this.TickCpu(onDone));
        }

        public void PlayHideAimation(Action onHidden)
        {
            this.PlayThen(this.closingAnimationName, onHidden);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
            this._isActive = false;
        }

        private void Open()
        {
            base.gameObject.SetActive(true);
            this._isActive = true;
        }

        private void SetPage(string spriteName, string title)
        {
            this.itemSprite.spriteName = spriteName;
            this.itemTitle.text = title;
        }

        private void PlayThen(string clip, Action a)
        {
            if (this._animation == null)
            {
                this._animation = base.GetComponent<Animation>();
            }
            this._animation.Play(clip);
            base.StartCoroutine(this.AfterSeconds(this._animation[clip].length, a));
        }

        private IEnumerator AfterSeconds(float seconds, Action a)
        {
            yield return new WaitForSeconds(seconds);
            a();
        }

        private IEnumerator TickCpu(Action onDone)
        {
            uint start = this._cpuMax - Math.Min(this._cpuGain, this._cpuMax);
            float elapsed = 0f;
            while (elapsed < this.cpuTickSeconds)
            {
                this.cpuLabel.text = ((uint)Mathf.Lerp(start, this._cpuMax, elapsed / this.cpuTickSeconds)).ToString();
                yield return null;
                elapsed += Time.deltaTime;
            }
            this.cpuLabel.text = this._cpuMax.ToString();
            onDone();
        }
    }
}
