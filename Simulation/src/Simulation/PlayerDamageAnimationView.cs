/*
 * Animates the HUD health ring with HOTween. UpdateBar is the entry point: it shows this frame's
 * net change on a label, updates the health figures and makes the panel visible. Damage grows a
 * white arc while red shrinks, then collapses the arc. Heal grows the arc first, then shrinks it
 * while red grows. Changes that arrive mid-animation are summed and played afterwards as one step.
 * InitHealth must run first so that _totalHealth is set.
 */
using Svelto.ES;
using UnityEngine;
using Svelto.IoC;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace Simulation
{
public class PlayerDamageAnimationView : MonoBehaviour
{
    public PlayerDamageAnimationView() {}
    public UILabel healthPercentLabel;
    public UILabel damageLabel;
    public UIPanel panel;
    public Transform whiteTransform;
    public UISprite red;
    public UISprite white;

    int _currentHealth;
    int _totalHealth;
    /// <summary>
    /// Signed sum of health fractions received while an indicator animation runs; PlayNext zeroes
    /// it when it starts a step.
    /// </summary>
    float _deltaHealthPercentQueued;
    float _startingRedFill, _startingWhiteFill, _startingZAngle;
    /// <summary>
    /// True from PlayNext until the indicator's last OnComplete; while true, new deltas are queued
    /// and FadeOut does nothing.
    /// </summary>
    bool _isTweening;
    /// <summary>
    /// FadeOut clears this as its delay begins, so a change during that wait makes Show fade the
    /// panel back in.
    /// </summary>
    bool _isEnabled;
    int _totalDelta;

    Sequence _fadingOutTween;
    Sequence _damageLabelTween;
    Sequence _damageIndicatorTween;

    [Inject] internal PlayerDamageAnimationBinder presenter { private get; set; }

	void Start () {
        presenter.SetView(this);
    }

    /// <summary>
    /// Runs after every Update, so the label sums changes from one frame only; for example, -15
    /// then +5 shows -10.
    /// </summary>
    void LateUpdate()
    {
        _totalDelta = 0;
    }

    public void InitHealth(int currentHealth, int totalHealth)
    {
        _totalHealth = totalHealth;
        _currentHealth = currentHealth;

        red.fillAmount = 1;
        // Fraction of health lost; for example, 150 of 200 gives 0.25, so red fills 0.75, the arc
        // turns 90 degrees and the label reads 75%.
        float percentHealth = (float)(_totalHealth - _currentHealth) / (float)_totalHealth;
        whiteTransform.rotation = Quaternion.Euler(new Vector3(0, 0, whiteTransform.rotation.z + percentHealth * 360));
        red.fillAmount -= percentHealth;

        healthPercentLabel.text = (_currentHealth * 100 / _totalHealth).ToString() + "%";
    }

    public void UpdateHealth(int deltaHealth)
    {
        _currentHealth += deltaHealth;
        healthPercentLabel.text = (_currentHealth * 100 / _totalHealth).ToString() + "%";

        // For example, -20 of 200 gives -0.1, so red ends 0.1 lower.
        float deltaHealthPercent = (float)deltaHealth / (float)_totalHealth;

        if (_isTweening)
        {
            _deltaHealthPercentQueued += deltaHealthPercent;
        }
        else
        {
            PlayNext(deltaHealthPercent);
        }
    }

    /// <summary>
    /// Damage and heal net out in the signed queue, and only an exact zero lets the panel fade.
    /// </summary>
    void CheckNextTween()
    {
        if (_deltaHealthPercentQueued != 0)
        {
            PlayNext(_deltaHealthPercentQueued);
        }
        else
        {
            FadeOut();
        }
    }

    void OnComplete()
    {
        if (_damageIndicatorTween != null) _damageIndicatorTween.Kill();
        _damageIndicatorTween = new Sequence(new SequenceParms().OnComplete(delegate() {
            _isTweening = false;
            CheckNextTween();
        }));

        // Red already dropped while the arc grew, so the arc now collapses without changing red.
        _damageIndicatorTween.Append(HOTween.To(white, 0.1f, new TweenParms().Prop("fillAmount", 0).Ease(EaseType.EaseInSine)));
        _damageIndicatorTween.Play();
    }

    void OnCompleteHeal()
    {
        if (_damageIndicatorTween != null) _damageIndicatorTween.Kill();
        _startingWhiteFill = white.fillAmount;

        _damageIndicatorTween = new Sequence(new SequenceParms()
            .OnUpdate(delegate() {
                OnUpdateHeal();
            })
            .OnComplete(delegate() {
                _isTweening = false;
                CheckNextTween();
        }));

        _damageIndicatorTween.Append(HOTween.To(white, 0.1f, new TweenParms().Prop("fillAmount", 0).Ease(EaseType.EaseInSine)));
        _damageIndicatorTween.Play();
    }

    void OnUpdateDamage()
    {
        whiteTransform.rotation = Quaternion.Euler(new Vector3(0, 0, _startingZAngle + white.fillAmount * 360));
        // Red falls by the arc's current fill, ending at the starting fill minus the damage
        // fraction.
        red.fillAmount = _startingRedFill - (white.fillAmount);
    }

    void OnUpdateHeal()
    {
        // change rises from 0 to the healed fraction as the arc shrinks, turning the arc back and
        // raising red by the same amount.
        float change = _startingWhiteFill - white.fillAmount;
        whiteTransform.rotation = Quaternion.Euler(new Vector3(0, 0, _startingZAngle - change * 360));
        red.fillAmount = _startingRedFill + change;
    }

    void PlayNext(float deltaHealthPercent)
    {
        // Without whiteTransform nothing plays and _isTweening stays false, so deltas are not
        // queued.
        if (whiteTransform != null)
        {
            _startingZAngle = whiteTransform.eulerAngles.z;
            _startingRedFill = red.fillAmount;
            _isTweening = true;
            _deltaHealthPercentQueued = 0;

            if (deltaHealthPercent < 0)
            {
                PlayTweenOnDamage(-deltaHealthPercent);
            }
            else
            {
                PlayTweenOnHeal(deltaHealthPercent);
            }
        }
    }

    void PlayTweenOnDamage(float deltaHealthPercent)
    {
        if (_damageIndicatorTween != null) _damageIndicatorTween.Kill();
        _damageIndicatorTween = new Sequence(new SequenceParms().OnUpdate(delegate() {
            OnUpdateDamage();
        })
        .OnComplete(delegate() {
            OnComplete();
        }));

        _damageIndicatorTween.Append(HOTween.To(white, 0.2f, new TweenParms().Prop("fillAmount", deltaHealthPercent).Ease(EaseType.EaseOutSine)));
        _damageIndicatorTween.Play();
    }

    /// <summary>
    /// The arc grows here without changing red; OnCompleteHeal then moves that amount into red.
    /// </summary>
    void PlayTweenOnHeal(float deltaHealthPercent)
    {
        if (_damageIndicatorTween != null) _damageIndicatorTween.Kill();
        _damageIndicatorTween = new Sequence(new SequenceParms().OnComplete(delegate()
        {
            OnCompleteHeal();
        }));

        _damageIndicatorTween.Append(HOTween.To(white, 0.2f, new TweenParms().Prop("fillAmount", deltaHealthPercent).Ease(EaseType.EaseOutSine)));
        _damageIndicatorTween.Play();
    }

    /// <summary>
    /// After fading in, this calls FadeOut, which proceeds only once no indicator is running.
    /// </summary>
    void FadeIn()
    {
        if (_fadingOutTween != null) _fadingOutTween.Kill();
        _fadingOutTween = new Sequence(new SequenceParms().OnComplete(delegate()
        {
            FadeOut();
        }));

        _fadingOutTween.Append(HOTween.To(panel, 0.2f, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseOutSine)));
        _fadingOutTween.Play();
    }

    void FadeOut()
    {
        if (!_isTweening)
        {
            if (_fadingOutTween != null) _fadingOutTween.Kill();
            _isEnabled = false;
            _fadingOutTween = new Sequence();
            // The panel stays visible for 1.5 s, then fades out over 0.5 s.
            _fadingOutTween.AppendInterval(1.5f);
            _fadingOutTween.Append(HOTween.To(panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseInSine)));
            _fadingOutTween.Play();
        }
    }

    void Show()
    {
        if (!_isEnabled)
        {
            _isEnabled = true;

            if (_fadingOutTween != null) _fadingOutTween.Kill();
            FadeIn();
        }
    }

    public void UpdateBar(int deltaHealth)
    {
        _totalDelta += deltaHealth;

        if (_totalDelta > 0)
        {
            damageLabel.text = "+" + _totalDelta.ToString();
        }
        else
        {
            damageLabel.text = _totalDelta.ToString();
        }
        // The sequence fades in over 0.2 s, holds for 1 s and fades out over 0.3 s; later calls
        // restart it, and its OnComplete clears the field so a new one is built.
        if (_damageLabelTween == null)
        {
            _damageLabelTween = new Sequence(new SequenceParms().OnComplete(delegate()
            {
                _damageLabelTween = null;
            })); 
                    
            // Color is a struct, so each Prop takes the alpha set just before it: 1 for the
            // fade-in, 0 for the fade-out.
            var c = damageLabel.color;

            c.a = 1;
            _damageLabelTween.Append(HOTween.To(damageLabel, 0.2f, new TweenParms().Prop("color", c).Ease(EaseType.EaseInSine)));
            c.a = 0;
            _damageLabelTween.AppendInterval(1.0f);
            _damageLabelTween.Append(HOTween.To(damageLabel, 0.3f, new TweenParms().Prop("color", c).Ease(EaseType.EaseOutSine)));
            _damageLabelTween.Play();
        }
        else
        {
             _damageLabelTween.Restart();
        }

        UpdateHealth(deltaHealth);
        Show();
    }

    /// <summary>
    /// Unregisters from the injected presenter, which Start gave this view, and kills the running
    /// sequences so they stop driving these widgets.
    /// </summary>
    void OnDestroy()
    {
        if (presenter != null)
        {
            presenter.Unregister();
        }

        if (_damageLabelTween != null)
        {
            _damageLabelTween.Kill();
        }

        if (_damageIndicatorTween != null)
        {
            _damageIndicatorTween.Kill();
        }

        if (_fadingOutTween != null)
        {
            _fadingOutTween.Kill();
        }
    }
}
}
