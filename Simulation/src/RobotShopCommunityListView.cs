/*
 * The robot shop's showroom: the community robots found by the search, one entry each built from
 * an item template, the player's shop earnings and the collected-earnings pop-up. Clicking an entry
 * previews it; the buttons ask for more robots, buy the previewed robot or collect the earnings,
 * and the search field updates the search. It registers with the community presenter once
 * injected.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;
using Wintellect.PowerCollections;

internal sealed class RobotShopCommunityListView : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal RobotShopCommunityPresenter presenter { private get; set; }

    public RobotShopCommunityItemView itemTemplate;
    public GameObject showMoreButton;
    public UIInput searchInput;
    public UIButton earningButton;
    public UILabel earningsLabel;
    public GameObject collectedEarningsPopup;
    public UILabel[] collectedEarningsLabels;

    public event Action<uint> OnRobotPreviewEvent = delegate { };
    public event Action<uint> OnRobotBuyRPEvent = delegate { };
    public event Action<uint> OnRobotBuyGCEvent = delegate { };
    public event Action<InventoryFilterState> OnSearchParametersUpdatedEvent = delegate { };
    public event Action<InventoryFilterState> OnTextSearchStringUpdatedEvent = delegate { };
    public event Action ShowMoreEvent = delegate { };
    public event Action OnClaimCommunityShopEarningsEvent = delegate { };

    private readonly List<RobotShopCommunityItemView> _entries = new List<RobotShopCommunityItemView>();
    private uint _selectedIndex;

    void IDependencyAware.OnDependenciesInjected()
    {
        presenter.BindCommunityListView(this);
        itemTemplate.gameObject.SetActive(false);
        EventDelegate.Add(searchInput.onSubmit, OnSearchSubmitted);
    }

    public void Init(List<DamageCalculator> iconDatas)
    {
        for (int i = 0; i < _entries.Count; i++)
        {
            UnityEngine.Object.Destroy(_entries[i].gameObject);
        }
        _entries.Clear();
        collectedEarningsPopup.SetActive(false);
    }

    /// <summary>
    /// Adds an entry for each robot not shown yet; the show-more button stays while more pages can
    /// be loaded.
    /// </summary>
    public void DisplayItems(BigList<RobotCostInfo> items, bool canShowMore)
    {
        for (int i = _entries.Count; i < items.Count; i++)
        {
            RobotShopCommunityItemView entry = (RobotShopCommunityItemView)UnityEngine.Object.Instantiate(itemTemplate);
            entry.transform.SetParent(itemTemplate.transform.parent, false);
            entry.crfItemData = items[i];
            entry.gameObject.SetActive(true);
            uint index = (uint)i;
            EventDelegate.Add(entry.GetComponent<UIButton>().onClick, () => Preview(index));
            _entries.Add(entry);
        }
        showMoreButton.SetActive(canShowMore);
    }

    public void LoadEarnings(CounterSet earnings)
    {
        earningsLabel.text = earnings.Primary.ToString();
        earningButton.isEnabled = earnings.Primary > 0 || earnings.Secondary > 0 || earnings.Tertiary > 0 || earnings.Quaternary > 0;
    }

    public void ShowCollectedEarningsPopup(uint first, uint second, uint third, uint fourth)
    {
        uint[] values = { first, second, third, fourth };
        for (int i = 0; i < collectedEarningsLabels.Length && i < values.Length; i++)
        {
            collectedEarningsLabels[i].text = values[i].ToString();
        }
        collectedEarningsPopup.SetActive(true);
    }

    public void Listen(object message)
    {
        if (!(message is ButtonType))
        {
            return;
        }
        switch ((ButtonType)message)
        {
            case ButtonType.ShowMoreRobot:
                ShowMoreEvent();
                break;
            case ButtonType.ClaimCommunityShopEarnings:
                OnClaimCommunityShopEarningsEvent();
                break;
            case ButtonType.BuyRP:
                OnRobotBuyRPEvent(_selectedIndex);
                break;
            case ButtonType.BuyGC:
                OnRobotBuyGCEvent(_selectedIndex);
                break;
            case ButtonType.RobotShopClearFilter:
                searchInput.value = string.Empty;
                OnSearchSubmitted();
                break;
            case ButtonType.Close:
                collectedEarningsPopup.SetActive(false);
                break;
        }
    }

    private void Preview(uint index)
    {
        _selectedIndex = index;
        OnRobotPreviewEvent(index);
    }

    private void OnSearchSubmitted()
    {
        InventoryFilterState state = new InventoryFilterState();
        state.SearchText = searchInput.value;
        OnTextSearchStringUpdatedEvent(state);
        OnSearchParametersUpdatedEvent(state);
    }
}
