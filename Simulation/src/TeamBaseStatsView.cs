/*
 * NGUI view of the two team bases' health: hands itself to the team stats presenter on Start and
 * shows each base's health percentage.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class TeamBaseStatsView : MonoBehaviour
{
    public UISprite localBaseHealth;
    public UISprite enemyBaseHealth;

    [Inject]
    internal TeamStatsPresenter presenter { private get; set; }

    public void Start()
    {
        presenter.SetView(this);
    }

    public void UpdateStats(bool isLocalBase, float baseHPPercentage)
    {
        (isLocalBase ? localBaseHealth : enemyBaseHealth).fillAmount = baseHPPercentage;
    }
}
