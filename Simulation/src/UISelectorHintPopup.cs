/*
 * Shows a catalog hint for the selector cube button under the mouse. It uses the same per-frame
 * flow as the depot popup: Update raycasts from the anchor's UI camera against the Default layer
 * and feeds DisplayHint, which waits hintDelayTime, fades both panels in and fades them out on
 * leaving. The difference is that OnEnable also hides the panels each time the component is
 * enabled.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;

public sealed class UISelectorHintPopup : HintPopup
{
    [Inject]
    internal ICubeCatalog cubeCatelog { private get; set; }

    public float hintDelayTime = 1.0f;

    public float showSpeed = 1.0f;
    public float hideSpeed = 2.0f;
    
    float _hidePanelStartAlpha = 1.0f;

    Camera _uiCam;
    RaycastHit _hit;

    CubeTypeID _currentType;
    float _displayStartTime;
    float _hideStartTime;

    bool _displayPopup = false;

    Collider _lastCollider;

    LayerMask _layerMask;

    protected override void Start()
    {
        base.Start();
        var layer = LayerMask.NameToLayer("Default");
        // Shifting 1 by the layer index gives a mask that matches only the Default layer.
        _layerMask = 1 << layer;
        var anchor = GetComponent<UIAnchor>();
        if (anchor != null)
        {
            _uiCam = anchor.uiCamera;
        }
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each time the component is enabled, both panels are reset to invisible and inactive, so an
    /// earlier hint cannot stay on screen.
    /// </summary>
    void OnEnable() 
    {
        panel.alpha = 0.0f;
        arrowPanel.alpha = 0.0f;
        panel.gameObject.SetActive(false);
        arrowPanel.gameObject.SetActive(false);
    }

    void DisplayHint(bool display)
    {
        // The first frame of hovering activates the panels at alpha 0 and records when the delay
        // starts. Later hovering frames skip this block.
        if (!_displayPopup && display)
        {
            _displayPopup = true;

            panel.gameObject.SetActive(true);
            arrowPanel.gameObject.SetActive(true);
            
            panel.alpha = 0.0f;
            arrowPanel.alpha = 0.0f;

            _displayStartTime = Time.time;
        }
        if (_displayPopup && !display)
        {
            _displayPopup = false;

            // Remembers the alpha reached so far, so the fade-out continues from it.
            _hidePanelStartAlpha = panel.alpha;

            _hideStartTime = Time.time;
        }

        if (display)
        {
            if ((Time.time - _displayStartTime) > hintDelayTime)
            {
                // Subtracting hintDelayTime makes the fade start at 0 once the delay ends.
                // Example: showSpeed 2 and a delay of 1 give alpha 1 half a second after the
                // delay.
                float pt = ((Time.time - hintDelayTime) - _displayStartTime) * showSpeed;
                float v = Mathf.Lerp(0f, 1f, pt);
                panel.alpha = v;
                arrowPanel.alpha = v;
            }
            PositionPopup();
        }
        else
        {
            // Lerp clamps pt, so alpha never goes below 0. Once it reaches 0, both panels are
            // deactivated.
            float pt = (Time.time - _hideStartTime) * hideSpeed;
            float v = Mathf.Lerp(_hidePanelStartAlpha, 0f, pt);
            panel.alpha = v;
            arrowPanel.alpha = v;
            if (panel.alpha <= 0.0f)
            {
                panel.gameObject.SetActive(false);
                arrowPanel.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        Ray ray = _uiCam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out _hit, 100.0f, _layerMask))
        {
            var selectorCubeButton = _hit.collider.gameObject.GetComponent<SelectorCubeButton>();
            if (selectorCubeButton != null)
            {
                _currentType = selectorCubeButton.type;
                // Catalog data is fetched only when a different collider is hit, not on every
                // frame spent over the same button.
                if (_lastCollider != _hit.collider)
                {
                    _lastCollider = _hit.collider;
                    FillInCubeHintInfo(cubeCatelog.CubeTypeDataOf(_currentType));
                }
                DisplayHint(true);
            }
            else
            {
                DisplayHint(false);
            }
        }
        else
        {
            // A ray that hits nothing within 100 units on the Default layer counts as leaving, and
            // the hint fades out.
            DisplayHint(false);
        }
    }
}
