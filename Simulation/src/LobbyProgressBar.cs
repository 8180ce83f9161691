/*
 * NGUI progress bar of the multiplayer loading screen: fills step by step as the lobby's loading
 * callbacks report, and fills completely when the lobby closes.
 */
using UnityEngine;

public sealed class LobbyProgressBar : MonoBehaviour
{
    const float STEP = 0.1f;

    public UISprite bar;

    internal void Initialise(ApplicationEvents loadingEvents)
    {
        bar.fillAmount = 0f;
        loadingEvents.AddListener(Advance);
    }

    void Advance()
    {
        bar.fillAmount = Mathf.Min(1f, bar.fillAmount + STEP);
    }

    public void Fill()
    {
        bar.fillAmount = 1f;
    }
}
