using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The blur behind the GUI screens, on the interface camera. It hands itself to the blur toggle at
/// its start and is off until a screen with a background asks for it.
/// </summary>
public sealed class InterfaceBlurEffect : MonoBehaviour
{
    [Inject]
    internal BlurEffectToggle BlurToggle { private get; set; }

    void Start()
    {
        BlurToggle.blurEffect = this;
        EnableEffects(false);
    }

    public void EnableEffects(bool enable)
    {
        enabled = enable;
    }
}
