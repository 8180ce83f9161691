/*
 * Shows a popup with the player's new level whenever the injected level service reports a change
 * after loading. After injection it finds the child Animation, blanks any clip name whose clip is
 * missing, and hides the popup object. On a change the label text is always updated first. The
 * first change shows the popup, rewinds and plays the level-up clip and posts Fabric sound events,
 * while later changes only stop running coroutines. OnDisable unsubscribes and stops coroutines.
 */
using UnityEngine;
using System.Collections;
using Svelto.IoC;

public sealed class LevelUpWidget : MonoBehaviour, IDependencyAware
{
    public string levelUpAnimName = "LevelUpPopup";
    public string closeAnimName = "CloseAnimation";
    void IDependencyAware.OnDependenciesInjected()
    {
        _rendererAnim = GetComponentInChildren<Animation>();

        // An empty name acts as a flag that PlayLevelUpAnimation checks with IsNullOrEmpty, so it
        // returns early instead of playing a missing clip.
        if (_rendererAnim.GetClip(levelUpAnimName) == null)
        {
            levelUpAnimName = string.Empty;
        }
        if (_rendererAnim.GetClip(closeAnimName) == null)
        {
            closeAnimName = string.Empty;
        }
        playerLevel.OnPlayerLevelChangedAfterLoading(OnPlayerLevelChange);
        _rendererAnim.gameObject.SetActive(false);
    }

    [Inject]
    public IPlayerLevel playerLevel
    {
		private get { return _playerLevel;}
        set { _playerLevel = value;}
    }

    private void OnDisable()
    {
        playerLevel.UnregisterOnPlayerLevelChangedAfterLoading(OnPlayerLevelChange);
        StopAllCoroutines();
    }

    public UILabel levelLabel;
    private bool _isOpen = false;
    public float RemainOpenTime = 1.0f;
   
    private Animation _rendererAnim;

	private IPlayerLevel _playerLevel;

    private void OnPlayerLevelChange(uint newLevel)
    {
        PlayLevelUpAnimation((int)newLevel);
    }

    private void PlayLevelUpAnimation(int level)
    {
        levelLabel.text = level.ToString();
        // _isOpen is set here and not reset in this class, so after the first popup, later level
        // changes update only the label and restart the wait coroutine.
        if (_isOpen == false)
        {
            if (string.IsNullOrEmpty(levelUpAnimName))
            {
                return;
            }
            _isOpen = true;
            _rendererAnim.gameObject.SetActive(true);
            _rendererAnim.Rewind();
            _rendererAnim.Play(levelUpAnimName);
            Fabric.EventManager.Instance.PostEvent("UI_Menu_Buy_Popup_Open", (Fabric.EventAction)11, "Animation", null);
            Fabric.EventManager.Instance.PostEvent("UI_Buy_Play_Stinger");
        }
        else
        {
            this.StopAllCoroutines();
        }
        StartCoroutine(PlayCloseAnimation());
    }

    IEnumerator PlayCloseAnimation()
    {
        // Yields once per frame until no clip on the child Animation is playing.
        while (_rendererAnim.isPlaying)
        {
            yield return null;
        }
    }
}
