/*
 * A social panel that registers itself with the injected SocialScreenMediator on Start and then
 * hides. Show and Hide keep a flag in step with the GameObject's active state.
 */
using UnityEngine;
using SocialMessage;
using Svelto.IoC;


public sealed class Social : MonoBehaviour
{
    private bool _isActive;
    /// <summary>
    /// Must be injected before Start runs, since Start dereferences it.
    /// </summary>
    [Inject] internal SocialScreenMediator socialDisplay { private get; set; }

    void Start()
    {
        socialDisplay.SocialScreen = this;
        Hide();
    }

    public void Show()
    {
        _isActive = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _isActive = false;
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return _isActive;
    }

}
namespace SocialMessage
{
    public sealed class UpdateMe
    {
    }
}
