/*
 * Drives the garage screen: a row of robot bays followed by an add-bay slot and a shop slot, laid
 * out from a small pool of slot objects that is sized to the screen width. PopulateSlots stores
 * and sorts the bay list and must run before SetupSlots, which every layout path ends in.
 * SetupSlots places the visible window, the arrows and the slider from
 * _startGarageSlotIndexOnScreen. That index is shared by the arrows, the slider, Show and the
 * current-bay data, and -1 means centre on the current bay. _lockSliderUpdate tells SetupSlots to
 * write the slider value back, and tells SlidePanel to ignore the change this causes. Signal-chain
 * messages are routed to the purchase handler, the shop screen or the slot edit presenter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
  public sealed class GarageView : MonoBehaviour, IDependencyAware, Svelto.SignalChain.IChainListener
  {
    [Svelto.IoC.Inject] internal GarageController garage { private get; set; }
    [Svelto.IoC.Inject] internal ISelectionSource robotTierData { private get; set; }
    [Svelto.IoC.Inject] internal GarageThumbnailController thumbnailManager { private get; set; }
    [Svelto.IoC.Inject] internal ITierData tierData { private get; set; }
    [Svelto.IoC.Inject] internal GuiScreenManager inputController { private get; set; }
    /// <summary>
    /// Not injected: both are assigned through the internal setter and used by Listen and
    /// OnRobotNameChange.
    /// </summary>
    internal GaragePurchaseHandler garagePurchase { private get; set; }
    internal GarageSlotEditPresenter garageSlotEdit { private get; set; }

    public GameObject garageSlotObject;
    public GameObject addNewGarageSlotObject;
    public UIButton AddNewGarageSlotBtn;
    public GameObject addNewGarageSlotActiveObj;
    public GameObject addNewGarageSlotLockedObj;
    public GameObject buyNewRobotSlotObject;
    public GameObject leftArrowButton;
    public GameObject rightArrowButton;
    [Tooltip("Sprite indicating the width of a slot")]
    public UISprite garageSlotWidthSpriteHelper;
    [Tooltip("Sprite indicating the width of an arrow")]
    public UISprite arrowSprite;
    [Tooltip("Margin between slots and buttons")]
    public float Margin = 10.0f;

    public GameObject dismantleBtn;
    public UIPanel confirmDialog;
    public UILabel garageSlotCostLabel;
    public UILabel currentGarageNameLabel;
    public UILabel currentRobotRatingLabel;
    public UILabel currentNumberCubesLabel;
    public UILabel bayNumberLabel;
    public UILabel addNewGarageSlotLockedLabel;
    public UIInputWithFocusEvents robotNameInput;
    public UISlider _slider;
    public UISliderPanelMover _sliderPanel;
    public string thumbnailTierText = "No Data";
    /// <summary>
    /// Tier thresholds[maxRegularTier - 1] becomes the ranking cap in OnTierDataLoaded.
    /// </summary>
    public int maxRegularTier = 10;

    /// <summary>
    /// Pool of screen slot objects cloned from garageSlotObject; its count is the number of row
    /// positions that fit on screen.
    /// </summary>
    private List<GarageSlot> _garageSlots = new List<GarageSlot>();
    /// <summary>
    /// The caller's bay list, kept sorted by garageSlot so that a list index matches bay order.
    /// </summary>
    private List<GarageSlotDependency> _slotsDependency;
    /// <summary>
    /// Index into _slotsDependency of the leftmost visible bay; -1 makes the next layout centre on
    /// the current bay.
    /// </summary>
    private int _startGarageSlotIndexOnScreen = -1;
    /// <summary>
    /// An index into the sorted list, not a bay id.
    /// </summary>
    private uint _currentGarageSlotIndex;
    private bool _isActive;
    /// <summary>
    /// True while code, not the player, moves the view.
    /// </summary>
    private bool _lockSliderUpdate = false;
    /// <summary>
    /// -1 guarantees that the first Update sees a changed resolution and builds the pool.
    /// </summary>
    private int _lastScreenWidth = -1;
    private int _lastScreenHeight = -1;
    private UISliderMouseWheelScroller _mouseWheelScroller;
    /// <summary>
    /// Enables the slider foreground in the first frame and forces a slider update in the second,
    /// then stays done.
    /// </summary>
    private ScrollBarInitPhase _scrollBarInitPhase = ScrollBarInitPhase.One;
    /// <summary>
    /// Ranking cap used until tier data arrives.
    /// </summary>
    private float _maxRegularRanking = 300000.0f;

    void IDependencyAware.OnDependenciesInjected()
    {
      garage.SetGarageView(this);

      UIEventListener uiEventListener = robotNameInput.GetComponent<UIEventListener>();
      uiEventListener.onSelect = garage.OnNameInputFocus;
      robotNameInput.OnInputLoseFocus += OnRobotNameChange;

      tierData.RegisterOnTierDataLoaded(OnTierDataLoaded);
      thumbnailManager.SetThumbnailReadyCallback(ThumbnailReady);

      // Held while the handler is attached, so any SlidePanel call during registration returns
      // early.
      _lockSliderUpdate = true;
      _slider.onChange.Add(new EventDelegate(delegate()
      {
        SlidePanel();
      }));
      _lockSliderUpdate = false;
    }

    void OnDestroy()
    {
      garage.SetGarageView(null);
    }

    /// <summary>
    /// The three templates start hidden; garageSlotObject's local position is also the layout
    /// origin used by SetupSlots.
    /// </summary>
    void Awake()
    {
      garageSlotObject.SetActive(false);
      addNewGarageSlotObject.SetActive(false);
      buyNewRobotSlotObject.SetActive(false);
      Hide();

      leftArrowButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate()
      {
        SelectPrevious();
      }));

      rightArrowButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate()
      {
        SelectNext();
      }));
      _mouseWheelScroller = _slider.GetComponent<UISliderMouseWheelScroller>();
    }

    /// <summary>
    /// ButtonType values map to purchase steps or the shop shortcut, a uint is taken as a bay id to
    /// select, and anything else is ignored.
    /// </summary>
    public void Listen(object obj)
    {
      if (obj is ButtonType)
      {
        ButtonType buttonType = (ButtonType)obj;

        switch (buttonType)
        {
          case ButtonType.Purchase:
            garagePurchase.ShowConfirmation();
            break;
          case ButtonType.Confirm:
            garagePurchase.ConfirmPurchase();
            break;
          case ButtonType.Cancel:
            garagePurchase.ClosePurchase();
            break;
          case ButtonType.FromGarageToShop:
            inputController.HandleShortCut(GuiScreens.RobotShop);
            break;
        }
      }
      else if (obj is uint)
      {
        uint garageId = (uint)obj;
        garageSlotEdit.SelectSlot(garageId);
      }
    }

    /// <summary>
    /// Maps the slider's 0..1 value onto the positions that don't fit; with 6 bays there are 8
    /// positions, so 5 on screen leaves 3 off, and a value of 0.5 gives 1.5, which rounds to 2;
    /// SetupSlots then clamps the result.
    /// </summary>
    public void SlidePanel()
    {
      if (_lockSliderUpdate)
        return;

      int fixSlots = 2; // One Add and one Shop button
      int horPosSlots = _slotsDependency.Count + fixSlots;

      int horPosSlotsOnScreen = _garageSlots.Count;
      int slotsOutOfScreen = horPosSlots - horPosSlotsOnScreen;

      float newStartIndexFloat = 0 + (UIProgressBar.current.value * slotsOutOfScreen);
      int newStartIndex = Mathf.RoundToInt(newStartIndexFloat);

      _startGarageSlotIndexOnScreen = newStartIndex;
      SetupSlots();
    }

    public void Show()
    {
      _isActive = true;
      // Forces the next layout to recentre on the current bay.
      _startGarageSlotIndexOnScreen = -1;
      gameObject.SetActive(true);
      confirmDialog.gameObject.SetActive(false);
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

    public uint GetCurrentBayViewIndex()
    {
      return _currentGarageSlotIndex;
    }

    /// <summary>
    /// Recomputes the pool size only when width or height differ from the last call, and returns
    /// true on any change, even if the pool size stays the same.
    /// </summary>
    private bool ScreenResolutionChanged()
    {
      if (Screen.width == _lastScreenWidth && Screen.height == _lastScreenHeight)
        return false;
      
      float availableWidth = Screen.width;
      // Remove left and right arrow size
      availableWidth -= (Margin * 2.0f + arrowSprite.width) * 2.0f;
      // Remove first element size needed
      availableWidth -= garageSlotWidthSpriteHelper.width;
      // Modify available size to be able to have an element in each extreme of the screen
      float totalWidthElement = garageSlotWidthSpriteHelper.width + Margin;
      // Example: width 1920, margin 10, arrow 40, slot 200 gives 1920-120-200-420 = 1180; 1180 /
      // 420 truncates to 2, so 3 + 4 = 7 elements. For a positive width the count is always odd.
      availableWidth -= totalWidthElement * 2.0f;

      int totalShowElements = 3; // The 2 extreme ones and the center one
      int totalMoreShowElements = (int)(availableWidth / (totalWidthElement * 2));
      totalShowElements += totalMoreShowElements * 2;
      int elementsCountToAdd = 0;
      int elementsCountToRemove = 0;

      if (_garageSlots.Count < totalShowElements)
      {
        elementsCountToAdd = totalShowElements - _garageSlots.Count;

        for (int i = 0; i < elementsCountToAdd; ++i)
        {
          GameObject newGarageObj = (GameObject)Instantiate(garageSlotObject);
          newGarageObj.transform.SetParent(garageSlotObject.transform.parent);
          GarageSlot newGarageSlot = newGarageObj.GetComponent<GarageSlot>();
          _garageSlots.Add(newGarageSlot);
        }
      }
      else if (totalShowElements < _garageSlots.Count)
      {
        elementsCountToRemove = _garageSlots.Count - totalShowElements;

        for (int i = 0; i < elementsCountToRemove; ++i)
        {
          // Surplus slots are destroyed from the end of the pool, so the remaining indexes stay
          // valid.
          Destroy(_garageSlots[_garageSlots.Count - 1].gameObject);
          _garageSlots.RemoveAt(_garageSlots.Count - 1);
        }
      }

      _lastScreenWidth = Screen.width;
      _lastScreenHeight = Screen.height;

      return true;
    }

    private void Update()
    {
      // A new pool size needs a full relayout, because the window and the arrow placement depend
      // on it.
      if (ScreenResolutionChanged())
        SetupSlots();

      switch (_scrollBarInitPhase)
      {
        case ScrollBarInitPhase.One:
          _slider.foregroundWidget.enabled = true;
          _scrollBarInitPhase = ScrollBarInitPhase.Two;
          break;
        case ScrollBarInitPhase.Two:
          _slider.ForceUpdate();
          _scrollBarInitPhase = ScrollBarInitPhase.Three;
          break;
        case ScrollBarInitPhase.Three:
          // done
          break;
      }
    }

    internal void PopulateSlots(List<GarageSlotDependency> data, uint garageSlotInUse, uint maxGarageSlots)
    {
      _slotsDependency = data;
      _slotsDependency.Sort(GarageSlotsComparison);
      // A bay id that isn't in the list gives -1.
      int garageSlotIndex = SearchgarageSlotIndex(garageSlotInUse);
      _currentGarageSlotIndex = (uint)garageSlotIndex;

      int totalElementCount = data.Count + 2;
      int minCount = Mathf.Max(1, totalElementCount);
      // More bays give smaller wheel steps: 6 bays give 8 positions, so the speed is 10 / 8 =
      // 1.25.
      _mouseWheelScroller.scrollSpeed = 10.0f / minCount;

      // At or above the maximum, the add slot shows its locked state with the limit in its label,
      // and its button is disabled.
      if (data.Count >= maxGarageSlots)
      {
        addNewGarageSlotActiveObj.SetActive(false);
        addNewGarageSlotLockedObj.SetActive(true);
        AddNewGarageSlotBtn.isEnabled = false;
        addNewGarageSlotLockedLabel.text = string.Format(Localization.Get("GarageMaxNumberSlots"), maxGarageSlots);
      }
      else
      {
        addNewGarageSlotActiveObj.SetActive(true);
        addNewGarageSlotLockedObj.SetActive(false);
        AddNewGarageSlotBtn.isEnabled = true;
      }

      // The lock makes SetupSlots push the clamped start index into the slider instead of reading
      // from it.
      _lockSliderUpdate = true;
      SetupSlots();
      _lockSliderUpdate = false;
    }

    /// <summary>
    /// Linear scan of the sorted list; returns the list position, not the id.
    /// </summary>
    private int SearchgarageSlotIndex(uint garageSlotId)
    {
      for (int i = 0; i < _slotsDependency.Count; ++i)
      {
        if (garageSlotId == _slotsDependency[i].garageSlot)
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Ascending by garageSlot; equal ids compare as 0, and List.Sort leaves their relative order
    /// unspecified.
    /// </summary>
    private int GarageSlotsComparison(GarageSlotDependency first, GarageSlotDependency second)
    {
      // List has to be sorted in the way that the bay number corresponds to each list value
      if (first.garageSlot < second.garageSlot)
        return -1;

      if (first.garageSlot > second.garageSlot)
        return 1;

      return 0;
    }

    private void SelectPrevious()
    {
      // The lock makes SetupSlots update the slider to match the arrow step.
      _lockSliderUpdate = true;

      if (0 < _startGarageSlotIndexOnScreen)
        _startGarageSlotIndexOnScreen--;

      SetupSlots();

      _lockSliderUpdate = false;
    }

    private void SelectNext()
    {
      _lockSliderUpdate = true;

      int slotsDependencyCount = _slotsDependency.Count;
      // Bounded only by the bay count here; SetupSlots then clamps to the number of positions off
      // screen.
      if (_startGarageSlotIndexOnScreen < slotsDependencyCount - 1)
        _startGarageSlotIndexOnScreen++;

      SetupSlots();

      _lockSliderUpdate = false;
    }

    public void ThumbnailReady(UniqueSlotIdentifier slotId, Texture2D ss)
    {
      // A null texture is ignored.
      if (ss == null)
        return;

      int screenSlotIndex = 0;
      int listSlotIndex = 0;
      int slotsToShowOnScreen =  GetCountOfSlotsToShowOnScreen();

      // Checks every visible bay, because the thumbnail belongs to whichever visible bay has the
      // matching uniqueSlotId.
      for (int i = 0; i < slotsToShowOnScreen; ++i)
      {
        screenSlotIndex = 0;
        listSlotIndex = 0;

        GetGarageSlotIndexesForScreenSlotPosition(i, out screenSlotIndex, out listSlotIndex);
        GarageSlotDependency garageDependency = _slotsDependency[listSlotIndex];
        if (garageDependency.uniqueSlotId.Equals(slotId))
        {
          _garageSlots[screenSlotIndex].ShowThumbnail(ss);
        }
      }
    }

    /// <summary>
    /// Also resolves the -1 start index and clamps it, so it changes shared state. Example: 6 bays,
    /// pool of 5, current index 4 gives 4 - 2 = 2, clamped to [0, 3]. That shows 6 - 2 = 4 bays,
    /// and the last position goes to the add slot.
    /// </summary>
    private int GetCountOfSlotsToShowOnScreen()
    {
      int fixSlots = 2; // One Add and one Shop button
      int horPosSlots = _slotsDependency.Count + fixSlots;
      int horPosSlotsOnScreen = _garageSlots.Count;
      int slotsInOutOfScreen = 0;
      int slotsOutOfScreen = horPosSlots - horPosSlotsOnScreen;
      if (slotsOutOfScreen < 0)
        slotsOutOfScreen = 0;

      if (-1 == _startGarageSlotIndexOnScreen)
      {
        int startOffset = (horPosSlotsOnScreen / 2);
        _startGarageSlotIndexOnScreen = (int)_currentGarageSlotIndex - startOffset;
      }

      _startGarageSlotIndexOnScreen = Mathf.Max(_startGarageSlotIndexOnScreen, slotsInOutOfScreen);
      _startGarageSlotIndexOnScreen = Mathf.Min(_startGarageSlotIndexOnScreen, slotsOutOfScreen);

      // Counts bays only; the add and shop slots are placed after them by SetupSlots.
      int slotsToShowOnScreen = _slotsDependency.Count - _startGarageSlotIndexOnScreen;
      slotsToShowOnScreen = Mathf.Min(slotsToShowOnScreen, _garageSlots.Count);
      return slotsToShowOnScreen;
    }

    /// <summary>
    /// The pool index starts at 0 and wraps modulo the pool size; both outputs stay -1 when
    /// screenSlotIndex is not below the visible bay count.
    /// </summary>
    private void GetGarageSlotIndexesForScreenSlotPosition(int screenSlotIndex, out int granularSlotIndex, out int dependencySlotIndex)
    {
      granularSlotIndex = -1;
      dependencySlotIndex = -1;

      int fixSlots = 2; // One Add and one Shop button
      int horPosSlots = _slotsDependency.Count + fixSlots;
      int horPosSlotsOnScreen = _garageSlots.Count;
      int slotsInOutOfScreen = 0;
      int slotsOutOfScreen = horPosSlots - horPosSlotsOnScreen;
      if (slotsOutOfScreen < 0)
        slotsOutOfScreen = 0;

      if (-1 == _startGarageSlotIndexOnScreen)
      {
        int startOffset = (horPosSlotsOnScreen / 2);
        _startGarageSlotIndexOnScreen = (int)_currentGarageSlotIndex - startOffset;
      }

      _startGarageSlotIndexOnScreen = Mathf.Clamp(_startGarageSlotIndexOnScreen, slotsInOutOfScreen, slotsOutOfScreen);

      int slotsToShowOnScreen = GetCountOfSlotsToShowOnScreen();

      int currGlobalSlotOnScreen = 0;
      for (int currInternalSlot = 0; currInternalSlot < slotsToShowOnScreen; ++currInternalSlot)
      {
        int gameElementPos = _startGarageSlotIndexOnScreen + currInternalSlot;
        if (screenSlotIndex == currInternalSlot)
        {
          dependencySlotIndex = gameElementPos;
          granularSlotIndex = currGlobalSlotOnScreen;
          break;
        }

        ++currGlobalSlotOnScreen;
        currGlobalSlotOnScreen %= _garageSlots.Count;
      }
    }

    /// <summary>
    /// _slotsDependency must already be set by PopulateSlots.
    /// </summary>
    public void SetupSlots()
    {
      int fixSlots = 2; // One Add and one Shop button
      int horPosSlots = _slotsDependency.Count + fixSlots;

      int horPosSlotsOnScreen = _garageSlots.Count;
      int slotsInOutOfScreen = 0;
      int slotsOutOfScreen = horPosSlots - horPosSlotsOnScreen;
      if (slotsOutOfScreen < 0)
        slotsOutOfScreen = 0;

      if (-1 == _startGarageSlotIndexOnScreen)
      {
        int startOffset = (horPosSlotsOnScreen / 2);
        _startGarageSlotIndexOnScreen = (int)_currentGarageSlotIndex - startOffset;
      }

      _startGarageSlotIndexOnScreen = Mathf.Clamp(_startGarageSlotIndexOnScreen, slotsInOutOfScreen, slotsOutOfScreen);

      if (_lockSliderUpdate)
      {
        // Start index as a fraction of the positions off screen, e.g. start 2 of 3 gives about
        // 0.67.
        _slider.value = (float)(_startGarageSlotIndexOnScreen - slotsInOutOfScreen) / (float)(slotsOutOfScreen - slotsInOutOfScreen);
        _slider.ForceUpdate();
      }

      bool startSlotCentered = false;
      // Arrows and slider appear only when the positions don't all fit in the pool.
      if (horPosSlotsOnScreen < horPosSlots)
      {
        startSlotCentered = true;
      }

      Vector3 startSlotPosition = garageSlotObject.transform.localPosition;
      if (startSlotCentered)
      {
        // Shifts left by half the pool in whole steps: 5 slots at 200 + 10 move the first slot 2 ×
        // 210 = 420 left of the template.
        startSlotPosition.x -= (horPosSlotsOnScreen / 2) * (garageSlotWidthSpriteHelper.width + Margin);
      }
      else
      {
        startSlotPosition.x -= (horPosSlots / 2) * (garageSlotWidthSpriteHelper.width + Margin);
      }

      if (startSlotCentered)
      {
        Vector3 leftArrowPosition = startSlotPosition;
        // The arrow sits half a slot plus half an arrow left of the first slot's centre.
        leftArrowPosition.x -= garageSlotWidthSpriteHelper.width / 2;
        leftArrowPosition.x -= arrowSprite.width / 2;
        leftArrowPosition.y = leftArrowButton.transform.localPosition.y;
        leftArrowButton.transform.localPosition = leftArrowPosition;

        // Disabled at the far left.
        leftArrowButton.GetComponent<UIButton>().isEnabled = (0 != _startGarageSlotIndexOnScreen);
        leftArrowButton.gameObject.SetActive(true);
        _slider.gameObject.SetActive(true);
      }
      else
      {        
        leftArrowButton.gameObject.SetActive(false);        
        _slider.gameObject.SetActive(false);
      }

      int totalProcessedSlots = 0;
      int slotsToShowOnScreen = GetCountOfSlotsToShowOnScreen();

      int screenGarageSlotIndex = 0;
      int currGarageSlot = 0;
      for (currGarageSlot = 0; currGarageSlot < slotsToShowOnScreen; ++currGarageSlot)
      {
        _garageSlots[screenGarageSlotIndex].gameObject.SetActive(true);
        _garageSlots[screenGarageSlotIndex].gameObject.transform.localPosition = startSlotPosition;

        // Garage Data
        int gameElementPos = _startGarageSlotIndexOnScreen + currGarageSlot;
        GarageSlotDependency garageDependency = _slotsDependency[gameElementPos];
        // The slot is flagged as current when its list index equals _currentGarageSlotIndex; a
        // thumbnail is requested on every layout and applied later in ThumbnailReady.
        _garageSlots[screenGarageSlotIndex].SetData(garageDependency, GetRobotRankingText(garageDependency), (gameElementPos == _currentGarageSlotIndex), gameElementPos);
        thumbnailManager.RequestThumbnail(garageDependency.uniqueSlotId);

        startSlotPosition.x += garageSlotWidthSpriteHelper.width + Margin;

        ++totalProcessedSlots;
        ++screenGarageSlotIndex;
        screenGarageSlotIndex %= _garageSlots.Count;
      }

      // Hide the others garageSlots
      for (; currGarageSlot < _garageSlots.Count; ++currGarageSlot)
      {
        _garageSlots[screenGarageSlotIndex].gameObject.SetActive(false);

        ++screenGarageSlotIndex;
        screenGarageSlotIndex %= _garageSlots.Count;
      }

      // Add Custom
      if (totalProcessedSlots < horPosSlotsOnScreen)
      {
        addNewGarageSlotObject.gameObject.SetActive(true);
        addNewGarageSlotObject.transform.localPosition = startSlotPosition;
        startSlotPosition.x += garageSlotWidthSpriteHelper.width + Margin;

        ++totalProcessedSlots;
      }
      else
      {
        addNewGarageSlotObject.gameObject.SetActive(false);
      }

      // To the Shop
      if (totalProcessedSlots < horPosSlotsOnScreen)
      {        
        buyNewRobotSlotObject.gameObject.SetActive(true);
        buyNewRobotSlotObject.transform.localPosition = startSlotPosition;
        startSlotPosition.x += garageSlotWidthSpriteHelper.width + Margin;

        ++totalProcessedSlots;
      }
      else
      {
        buyNewRobotSlotObject.gameObject.SetActive(false);
      }      
      
      if (startSlotCentered)
      {
        Vector3 rightArrowPosition = startSlotPosition;
        // startSlotPosition is already one step past the last placed element, so one step is
        // removed before adding half a slot and half an arrow.
        rightArrowPosition.x -= (garageSlotWidthSpriteHelper.width + Margin);
        rightArrowPosition.x += garageSlotWidthSpriteHelper.width / 2;
        rightArrowPosition.x += arrowSprite.width / 2;
        rightArrowPosition.y = rightArrowButton.transform.localPosition.y;
        rightArrowButton.transform.localPosition = rightArrowPosition;

        // Enabled only while the shop slot is hidden, i.e. while more of the row lies to the
        // right.
        rightArrowButton.GetComponent<UIButton>().isEnabled = !(buyNewRobotSlotObject.gameObject.activeSelf);
        rightArrowButton.gameObject.SetActive(true);
      }
      else
      {        
        rightArrowButton.gameObject.SetActive(false);
      }
    }

    public void SetCurrentGarageData(uint garageSlotInUSe, GarageSlotDependency garage)
    {
      int garageSlotIndex = SearchgarageSlotIndex(garageSlotInUSe);
      _currentGarageSlotIndex = (uint)garageSlotIndex;

      string name = garage.name;
      string numberCubes = garage.numberCubes.ToString();
      currentGarageNameLabel.text = name;
      currentNumberCubesLabel.text = numberCubes;
      // Shown one-based with two digits: bay 0 becomes "01", bay 9 becomes "10".
      bayNumberLabel.text = (garageSlotInUSe + 1).ToString("00");

      dismantleBtn.SetActive(true);

      UIButton[] allBtns = robotNameInput.GetComponents<UIButton>();
      foreach (UIButton btn in allBtns)
      {
        btn.isEnabled = true;
      }

      // Relayout moves the current-bay highlight.
      SetupSlots();
    }

    public void ShowConfirmationDialog(uint price)
    {
      confirmDialog.gameObject.SetActive(true);
      garageSlotCostLabel.text = price.ToString();
    }

    public void CloseConfirmationDialog()
    {
      confirmDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs when the name input loses focus; an empty cleaned name restores the name from the
    /// controller instead of renaming.
    /// </summary>
    public void OnRobotNameChange()
    {
      string text = robotNameInput.value;
      text = CleanName(text);

      if (text.Length > 0)
      {
        garageSlotEdit.RenameSlot(text);
      }
      else
      {
        robotNameInput.value = garage.GetSlotName();
      }
      
      robotNameInput.isSelected = false;
    }

    /// <summary>
    /// Trim runs before the removals, so removing a character can leave inner or trailing spaces: "
    /// Big|Bot; " becomes "BigBot.".
    /// </summary>
    private string CleanName(string name)
    {
      name = name.Trim();

      // Disallow bad characters from robot name plus convert comma and semicolon to period.
      name = name.Replace("%", string.Empty);
      name = name.Replace("|", string.Empty);
      name = name.Replace(",", ".");
      name = name.Replace(";", ".");
      return name;
    }

    private void OnTierDataLoaded(List<float> tierThresholds, List<uint> tierRewards, List<string> tierCategories)
    {
      // The last element to check is at maxRegularTier - 1
      // The last element inside the bound clamps the max ranking so it does not go above that value
      int tierElementToCheck = Mathf.Clamp(maxRegularTier - 1, 0, tierThresholds.Count - 1);
      _maxRegularRanking = tierThresholds[tierElementToCheck];
    }

    private string GetRobotRankingText(GarageSlotDependency garage)
    {
      float ranking = 0;
      // Clamped to [0, _maxRegularRanking], so 450000 with a cap of 300000 is shown as 300000.
      ranking = Mathf.Clamp(garage.robotRanking, 0, _maxRegularRanking);
      return GameObjectUtils.FormatCompactNumber(ranking);
    }
  }
}
