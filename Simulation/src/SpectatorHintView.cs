/*
 * Shows the spectator hint the rotator picks, and asks for the next one every few seconds while it
 * is active. It registers with the rotator once injected.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class SpectatorHintView : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal SpectatorHintRotator rotator { private get; set; }

    public UITexture picture;
    public UILabel title;
    public float secondsPerHint = 10f;

    private float _shownFor;

    void IDependencyAware.OnDependenciesInjected()
    {
        rotator.SetHintView(this);
    }

    public void SetCurrentHint(SpectatorHint hint)
    {
        picture.mainTexture = hint.texture;
        title.text = hint.title;
        _shownFor = 0f;
    }

    private void OnEnable()
    {
        _shownFor = secondsPerHint;
    }

    private void Update()
    {
        _shownFor += Time.deltaTime;
        if (_shownFor >= secondsPerHint && rotator != null)
        {
            rotator.ShowNextHint();
            _shownFor = 0f;
        }
    }
}
