/*
 * Shows the player's two currency totals and, whenever the injected wallet reports a change,
 * counts each label from its last shown value up to the new one while popping a transform larger
 * and back. A wallet change starts one coroutine per label. Each coroutine picks a duration from
 * the size of the change, writes intermediate values into its label and into the running totals,
 * and triggers the scale tween. Show and hide messages from the signal chain decide whether a
 * count first waits initialWait.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Mothership;

public sealed class WalletWidget : MonoBehaviour, IChainListener
{
    public UILabel rpTotalLabel;
    public UILabel gcTotalLabel;
    public bool animateUp = true;

    public Transform scaleUpTransform; 
    public float scaleUpSizeTime = 0.1f;
    public float scaleUpAmount = 2;

    /// <summary>
    /// Count durations in seconds, chosen by how large an increase is: up to 10, up to 100, or
    /// more.
    /// </summary>
    public float animate10Time = 0.5f;
    public float animate100Time = 1;
    public float animate1000Time = 2;
    public float initialWait;

    /// <summary>
    /// Last values written to each label; the next count starts from these, so an interrupted count
    /// resumes from where it stopped.
    /// </summary>
    private uint _currentSC = 0;
    private uint _currentHC = 0;
    private bool _isAlreadyVisible = false;
    /// <summary>
    /// Set by the first count that ever runs, which shows its value at once instead of counting up
    /// from zero; both currencies share it, so it affects only whichever coroutine reaches it
    /// first.
    /// </summary>
    private bool _initialValueSet = false;

    private Sequence _tweenSequence;
    private IWallet _wallet;

    [Inject]
    public IWallet wallet
    {
        private get { return _wallet; }
        set { _wallet = value; }
    }

    void Start ()
    {
        wallet.AddWalletChangedListener(OnWalletChange);
        //Initalise totals - just in case widget is off/inactive at start and won't subscribe to updates
        _currentSC = 0;
        _currentHC = 0;
    }

    private void OnEnable()
    {
        if (wallet != null)
            wallet.AddWalletChangedListener(OnWalletChange);
    }

    void OnDisable()
    {
        wallet.RemoveWalletChangedListener(OnWalletChange);
        StopAllCoroutines();
    }

    void OnDestroy()
    {
        // Ends any running pop along with the widget.
        if(_tweenSequence != null)
            _tweenSequence.Kill();

    }

    void OnWalletChange(uint newRP, uint newGC)
    {
        // Stops any counts still running so two coroutines never write the same label at once.
        StopAllCoroutines();
        if (rpTotalLabel != null || gcTotalLabel != null)
        {
            if (rpTotalLabel != null)
                StartCoroutine(AnimateNumber(true, newRP));
            if (gcTotalLabel != null)
                StartCoroutine(AnimateNumber(false, newGC));
        }
    }




    #region TargetedWidget
    public void Listen(object param)
    {
        if (param is string)
        {
            string p = param as string;
            if (p == "show")
            {
                _isAlreadyVisible = true;
            }
            else if (p == "hide")
            {
                _isAlreadyVisible = false;
            }
        }
    }
    #endregion


    IEnumerator AnimateNumber(bool sc, uint newValue)
    {
        // The count pauses first only when no show message has arrived since the last hide, or
        // none has arrived at all.
        if (!_isAlreadyVisible && initialWait > 0)
            yield return new WaitForSeconds(initialWait);

        uint currentVal = (sc ? _currentSC : _currentHC);
        UILabel numberText = (sc ? rpTotalLabel : gcTotalLabel);

        uint startingValue = currentVal;
        // For a change from 40 to 90 the delta is 50, so the count takes animate100Time; a drop
        // wraps in the uint subtraction and becomes negative after the int cast, so it keeps the
        // 0.01 second duration.
        int valDelta = (int)(newValue - startingValue);
        float t = 0.01f;

        if (!_initialValueSet)
        {
            _initialValueSet = true;
            t = 0;
        }
        else if (valDelta > 1)
        {
            if (valDelta <= 10)
                t = animate10Time;
            else if (valDelta <= 100)
                t = animate100Time;
            else
                t = animate1000Time;
        }

        StartSizeScaleSequence(t);

        if (t <= 0)
        {
            numberText.text = newValue.ToString();

            if (sc)
                _currentSC = newValue;
            else
                _currentHC = newValue;
        }
        else
        {
            float progression = 0;
            while (progression < t)
            {
                progression += Time.deltaTime;
                float percent = Mathf.Clamp01(progression / t);
                // Ceiling rounding makes the label land exactly on the new value when percent
                // reaches 1; for example, start 40, delta 50 and percent 0.5 show 65.
                currentVal = (uint)(startingValue + Mathf.CeilToInt(percent * valDelta));

                numberText.text = currentVal.ToString();

                if (sc)
                    _currentSC = currentVal;
                else
                    _currentHC = currentVal;

                yield return null;
            }
        }
    }

    void StartSizeScaleSequence(float time)
    {
        if (scaleUpTransform != null)
        {
            // Both labels call this in turn, so the later call replaces the earlier pop instead of
            // running two tweens on one transform.
            if (_tweenSequence != null)
                _tweenSequence.Kill();

            _tweenSequence = new Sequence(new SequenceParms());
            // Grows to scaleUpAmount over scaleUpSizeTime, then shrinks back to normal over four
            // times that: 0.1 s up and 0.4 s down with the defaults.
            _tweenSequence.Append(HOTween.To(scaleUpTransform, scaleUpSizeTime, new TweenParms().Prop("localScale", Vector3.one * scaleUpAmount).Ease(EaseType.EaseOutQuad)));
            _tweenSequence.Append(HOTween.To(scaleUpTransform, scaleUpSizeTime * 4, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad)));
            _tweenSequence.Play();
        }
    }
}
