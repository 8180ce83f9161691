/*
 * Shows a catalog hint for the depot cube button under the mouse. Each frame, Update raycasts from
 * the anchor's UI camera. A DepotCubeButton hit calls DisplayHint(true), and anything else calls
 * DisplayHint(false). DisplayHint keeps the popup and arrow panels invisible for hintDelayTime and
 * then fades them in. When the mouse leaves, it fades them out and deactivates them at zero.
 */
using UnityEngine;
using Svelto.SignalChain;
using Svelto.IoC;

public sealed class UIDepotHintPopup : HintPopup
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
        // Bit mask of the Default layer only, so the raycast ignores colliders on other layers.
        _layerMask = 1 << layer;
        var anchor = GetComponent<UIAnchor>();
        if (anchor != null)
        {
            _uiCam = anchor.uiCamera;
        }
        panel.gameObject.SetActive(false);
    }

    void DisplayHint(bool display)
    {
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

            // The fade-out starts from the current alpha, so leaving during the fade-in does not
            // jump to full opacity.
            _hidePanelStartAlpha = panel.alpha;

            _hideStartTime = Time.time;
        }

        if (display)
        {
            if ((Time.time - _displayStartTime) > hintDelayTime)
            {
                // Lerp clamps pt to 0..1. With hintDelayTime 1 and showSpeed 1, hovering from t=10
                // gives alpha 0 until t=11, 0.5 at t=11.5 and 1 from t=12.
                float pt = ((Time.time - hintDelayTime) - _displayStartTime) * showSpeed;
                float v = Mathf.Lerp(0f, 1f, pt);
                panel.alpha = v;
                arrowPanel.alpha = v;
            }
            PositionPopup();
        }
        else
        {
            // With hideSpeed 2 and a start alpha of 0.8, alpha is 0.4 after 0.25 s and reaches 0
            // after 0.5 s, when both panels are deactivated.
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
            var depotCubeButton = _hit.collider.GetComponent<DepotCubeButton>();
            if (depotCubeButton != null)
            {
                _currentType = depotCubeButton.type;
                // Hint info is refilled only when the hit collider changes. _lastCollider is kept
                // after the mouse leaves, so returning to the same button reuses the filled-in
                // info.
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
            DisplayHint(false);
        }
    }
}
