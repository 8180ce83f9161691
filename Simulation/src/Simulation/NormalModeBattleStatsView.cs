/*
 * Drives the battle HUD's base health bars, tower hexagons, upgrade lights and text labels from
 * calls made by the injected ProtonivityUpdater presenter. After injection the view creates
 * per-target tweener arrays and registers itself with the presenter. The presenter then registers
 * bases and towers by index and pushes health changes. Each SliderTweener animates those changes
 * with HOTween and queues them while an earlier animation is still running. Upgrade lights and
 * labels are set directly with no animation, and on destroy all running sequences are killed
 * before the view unregisters.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using Svelto;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class NormalModeBattleStatsView : MonoBehaviour, IDependencyAware
    {
        public UISprite friendSliderForeground;
        public UISprite friendSliderBackground;
        public UISprite enemySliderForeground;
        public UISprite enemySliderBackground;
        
        public UISprite[] TowerHexagons;
        /// <summary>
        /// Holds one SliderTweener per base and per tower hexagon, keyed by target type. Slots stay
        /// null until RegisterBase or RegisterTower fills them, and the arrays exist only after
        /// OnDependenciesInjected.
        /// </summary>
        private Dictionary<TargetType, SliderTweener[]> tweeners = new Dictionary<TargetType, SliderTweener[]>(new TargetTypeComparer());

        public UISprite[] TeamUpgrades;
        public UISprite[] EnemyUpgrades;

        public UILabel protonivityTeamLabel;
        public UILabel protonivityEnemyLabel;
        public UILabel reduceTimeTeamLabel;
        public UILabel reduceTimeEnemyLabel;

        public GameObject fusionTowersPanel;
        public GameObject timer;

        public float TimerAlternativeYPosition = -58f;
        
        public Color friendColour;
        public Color enemyColour;
        public Color upgradesInactiveColour;

        private ProtonivityUpdater _presenter;
        
        /// <summary>
        /// Kills running fill sequences so they stop writing to this view's sprites; relies on both
        /// dictionary keys added during injection.
        /// </summary>
        private void OnDestroy()
        {
            KillTweens(TargetType.TeamBase);
            KillTweens(TargetType.FusionTower);

            if (presenter != null)
                presenter.UnregisterView();
        }

        /// <summary>
        /// The base array has two slots, one per team bar, while the tower array matches the
        /// hexagon sprites, so tower indexes must be below TowerHexagons.Length. Registering with
        /// the presenter comes after the arrays are built, so any call the view receives finds
        /// them.
        /// </summary>
        void IDependencyAware.OnDependenciesInjected()
        {
            tweeners.Add(TargetType.TeamBase, new SliderTweener[2]);
            tweeners.Add(TargetType.FusionTower, new SliderTweener[TowerHexagons.Length]);
            presenter.RegisterView(this);
        }

        private void KillTweens(TargetType targetType)
        {
            foreach (var t in tweeners[targetType])
                if (t != null)
                    t.KillTween();
        }

        /// <summary>
        /// The amount is a change added to the hexagon's current fill, not a new fill level; the
        /// slot must already have been created by RegisterTower.
        /// </summary>
        internal void UpdateTowerHealth(int towerIdIndex, float amount)
        {
            tweeners[TargetType.FusionTower][towerIdIndex].QueueFill(amount);
        }

        /// <summary>
        /// The same delta rule as for towers applies; the index picks one of the two slots filled
        /// by RegisterBase.
        /// </summary>
        internal void UpdateBaseHealth(int towerIdIndex, float amount)
        {
            tweeners[TargetType.TeamBase][towerIdIndex].QueueFill(amount);
        }

        [Inject]
        internal ProtonivityUpdater presenter
        {
            private get
            {
                return this._presenter;
            }
            set
            {
                this._presenter = value;
            }
        }

        /// <summary>
        /// Binds the base slot to the friendly or enemy slider pair; any other side value leaves
        /// the slot untouched.
        /// </summary>
        internal void RegisterBase(TeamSide targetSide, int towerIdIndex)
        {
            if (targetSide == TeamSide.Player)
            {
                var _healthTweener = new SliderTweener(friendSliderForeground, friendSliderBackground);
                tweeners[TargetType.TeamBase][towerIdIndex] = _healthTweener;
            }
            else if (targetSide == TeamSide.Enemy)
            {
                var _healthTweener = new SliderTweener(enemySliderForeground, enemySliderBackground);
                tweeners[TargetType.TeamBase][towerIdIndex] = _healthTweener;
            }
        }

        /// <summary>
        /// Recolours the hexagon for its owner. The first registration of an index creates its
        /// tweener with no background sprite; later ones reuse it and queue an increase of 1.0 on
        /// top of the current fill.
        /// </summary>
        internal void RegisterTower(TeamSide targetSide, int towerIdIndex)
        {
            if (targetSide == TeamSide.Player)
            {
                TowerHexagons[towerIdIndex].color = friendColour;
            }
            else if (targetSide == TeamSide.Enemy)
            {
                TowerHexagons[towerIdIndex].color = enemyColour;
            }

            if (tweeners[TargetType.FusionTower][towerIdIndex] == null)
            {
                var _hexTweener = new SliderTweener(TowerHexagons[towerIdIndex], null);
                tweeners[TargetType.FusionTower][towerIdIndex] = _hexTweener;
            }
            else
            {
                tweeners[TargetType.FusionTower][towerIdIndex].QueueFill(1.0f);
            }
            
            UpdateTowersUpgradeSperites();
        }

        private void UpdateTowersUpgradeSperites()
        {
            for (int i = 0; i < TowerHexagons.Length; i++)
            {
            }
        }

        /// <summary>
        /// Lights the first N sprites in the team colour and greys the rest. For example, with four
        /// sprites and numFriendlyUpgrades 2, indexes 0 and 1 get friendColour and 2 and 3 get
        /// upgradesInactiveColour; counts of zero or below light none.
        /// </summary>
        internal void UpdateTowersUpgradeColor(int numFriendlyUpgrades, int numEnemyUpdrades)
        {
            for (int i = 0; i < TeamUpgrades.Length; i++)
            {
                TeamUpgrades[i].color = i < numFriendlyUpgrades ? friendColour : upgradesInactiveColour;
            }
            for (int i = 0; i < EnemyUpgrades.Length; i++)
            {
                EnemyUpgrades[i].color = i < numEnemyUpdrades ? enemyColour : upgradesInactiveColour;
            }
        }

        internal void UpdateProtonivityLabel(string friendlyProtonivityLabel, string enemyProtonivityLabel)
        {
            protonivityTeamLabel.text = friendlyProtonivityLabel + ResourceStrings.Lookup(-700071601);
            protonivityEnemyLabel.text = enemyProtonivityLabel + ResourceStrings.Lookup(-700071601);
        }

        /// <summary>
        /// localPosition is a struct, so it is copied, its y changed and written back, keeping x
        /// and z.
        /// </summary>
        internal void EnableFusionTowerPanel()
        {
            fusionTowersPanel.SetActive(true);
            var _atlernativePosition = timer.transform.localPosition;
            _atlernativePosition.y = TimerAlternativeYPosition;
            timer.transform.localPosition = _atlernativePosition;
        }

        internal void UpdateReduceTimeLabel(string friendlyReduceTimeLabel, string enemyReduceTimeLabel)
        {
            reduceTimeTeamLabel.text = ResourceStrings.Lookup(-700110236) + friendlyReduceTimeLabel + ResourceStrings.Lookup(-700161199);
            reduceTimeEnemyLabel.text = ResourceStrings.Lookup(-700110236) + enemyReduceTimeLabel + ResourceStrings.Lookup(-700161199);
        }

        /// <summary>
        /// Animates a sprite's fillAmount by relative steps, plus a background sprite that trails
        /// it for base bars. Only one sequence runs at a time; changes arriving meanwhile are
        /// summed and played as one step when it ends.
        /// </summary>
        private sealed class SliderTweener
        {
            private Sequence _sequence;
            private UISprite _foreground;
            private UISprite _background;
            private bool _isTweening;
            private float _pendingAmount;

            public SliderTweener(UISprite foreground, UISprite background)
            {
                this._foreground = foreground;
                this._background = background;
            }

            /// <summary>
            /// Example: with the fill at 0.8, QueueFill(-0.1) tweens to 0.7. Calls of -0.1 and -0.2
            /// while that runs leave _pendingAmount at -0.3, which then tweens from 0.7 to 0.4.
            /// </summary>
            public void QueueFill(float amount)
            {
                if (this._isTweening)
                {
                    this._pendingAmount += amount;
                }
                else
                {
                    this.StartFill(amount);
                }
            }

            private void StartFill(float amount)
            {
                this._isTweening = true;
                // Clearing before the tween starts means changes queued during this new tween add
                // up from zero.
                this._pendingAmount = 0f;
                this.TweenFill(amount);
            }

            private void TweenFill(float amount)
            {
                var _desiredFillAmount = this._foreground.fillAmount + amount;
                this._sequence = new Sequence(new SequenceParms().OnComplete(() => 
                {
                    this._isTweening = false;
                    this.OnTweenComplete();
                }));
                // Appended tweens run one after another: the foreground moves over 0.2 seconds,
                // then the background over another 0.2. OnComplete fires only after both, so a
                // queued change waits about 0.4 seconds.
                this._sequence.Append(HOTween.To(this._foreground, 0.2f, new TweenParms().Prop(ResourceStrings.Lookup(-700158269), _desiredFillAmount).Ease(EaseType.EaseOutSine)));
                if (this._background != null)
                    this._sequence.Append(HOTween.To(this._background, 0.2f, new TweenParms().Prop(ResourceStrings.Lookup(-700158269), _desiredFillAmount).Ease(EaseType.EaseInSine)));
                this._sequence.Play();
            }

            /// <summary>
            /// A zero sum means nothing arrived during the last tween, so the tweener goes idle.
            /// </summary>
            private void OnTweenComplete()
            {
                if (this._pendingAmount != 0f)
                {
                    this.StartFill(this._pendingAmount);
                }
            }

            internal void KillTween()
            {
                if (this._sequence != null)
                {
                    this._sequence.Kill();
                }
            }
        }
    }
}
