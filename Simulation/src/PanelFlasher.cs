/*
 * Shows text on its own GameObject and hides it again after flashTime seconds unless it was shown
 * as persistent.
 */
using UnityEngine;

public sealed class PanelFlasher : MonoBehaviour 
{
    public UILabel label;
    public float flashTime = 1f;
    private float _hideUserNotFoundTimer = 0f;
    private bool _persist = false;

	void Start () 
	{
	    // Hides on startup unless Show has already set a timer or the persist flag before Start
	    // ran.
	    if (_persist == false &&_hideUserNotFoundTimer == 0f)
	    {
	        SetActive(false);
	    }
	}

	void Update () 
	{
        if (_persist == false && _hideUserNotFoundTimer > 0f)
        {
            _hideUserNotFoundTimer -= Time.deltaTime;
            if (_hideUserNotFoundTimer <= 0f)
            {
                SetActive(false);
            }
        }
	}

    public void Show(string text_, bool persist_ = false) 
    {
        if (label != null)
        {
            label.text = text_;
        }
        SetActive(true);

        if (persist_ == false)
        {
            // A persistent Show leaves the old timer untouched; Update ignores it while _persist
            // is true.
            _hideUserNotFoundTimer = flashTime;
        }
        _persist = persist_;
    }

    private void SetActive(bool active_) 
    {
        enabled = active_;
        gameObject.SetActive(active_);
    }
}
