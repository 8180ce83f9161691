/*
 * Shows a hover hint for the tech-tree item under the mouse. Each frame, Update asks the layout
 * which button lies under the cursor ray and refills the hint only when the hovered button
 * changes. It then drives DisplayHint, which fades the popup panel and its arrow in after a delay
 * and out at a separate rate. Content comes from the injected cube catalog for valid cubes, or
 * else from the special-items name catalog. Special items get a localized title, a description and
 * up to six stat rows, all built from string-table keys derived from the item name.
 */
using System.Text;
using Mothership;
using Svelto.IoC;
using UnityEngine;

public sealed class UITechTreeHintPopup : HintPopup
{
	[Inject]
	internal ICubeCatalog cubeCatalog
	{
		private get
		{
			return this._cubeCatalog;
		}
		set
		{
			this._cubeCatalog = value;
		}
	}

	[Inject]
	internal NameCatalog specialItems
	{
		private get
		{
			return this._specialBlocksCatalog;
		}
		set
		{
			this._specialBlocksCatalog = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		// The camera used for the hover ray comes from a sibling UIAnchor, when one exists.
		UIAnchor component = base.GetComponent<UIAnchor>();
		if (component != null)
		{
			this._uiCam = component.uiCamera;
		}
		// Starts hidden; DisplayHint activates the panels on the first hover.
		this.panel.gameObject.SetActive(false);
	}

	private void Update()
	{
		Ray ray = this._uiCam.ScreenPointToRay(Input.mousePosition);
		TechTreeCubeButton techTreeCubeButton;
		// Only the ray's origin is handed to the layout lookup.
		if (this.techTreeLayout.RetrieveTechTreeItem(ray.origin, out techTreeCubeButton))
		{
			this._currentType = techTreeCubeButton.type;
			// Comparing with the last button means the string-table lookups run once per newly
			// hovered item rather than every frame.
			if (this._lastTechTreeItem != techTreeCubeButton)
			{
				this._lastTechTreeItem = techTreeCubeButton;
				this.FillInHintInfo();
			}
			this.DisplayHint(true);
			return;
		}
		this.DisplayHint(false);
	}

	private void DisplayHint(bool display)
	{
		// On the hidden-to-shown transition, both panels are activated at alpha 0 and the delay
		// clock starts, so the hint stays invisible for hintDelayTime seconds.
		if (!this._displayPopup && display)
		{
			this._displayPopup = true;
			this.panel.gameObject.SetActive(true);
			this.arrowPanel.gameObject.SetActive(true);
			this.panel.alpha = 0f;
			this.arrowPanel.alpha = 0f;
			this._displayStartTime = Time.time;
		}
		// On the shown-to-hidden transition, the current alpha is captured so the fade out starts
		// from wherever the fade in reached, even part way through.
		if (this._displayPopup && !display)
		{
			this._displayPopup = false;
			this._hidePanelStartAlpha = this.panel.alpha;
			this._hideStartTime = Time.time;
		}
		if (display)
		{
			if (Time.time - this._displayStartTime > this.hintDelayTime)
			{
				// Example with hintDelayTime 1 and showSpeed 1: 1.5 s after hover starts, t is 0.5
				// and alpha is 0.5. Mathf.Lerp clamps t, so alpha stays at 1 from 2 s on.
				float t = (Time.time - this.hintDelayTime - this._displayStartTime) * this.showSpeed;
				float num = Mathf.Lerp(0f, 1f, t);
				this.panel.alpha = num;
				this.arrowPanel.alpha = num;
			}
			// The popup is repositioned on every hovered frame, including during the delay.
			base.PositionPopup();
			return;
		}
		// This runs on every frame without hover. Example with hideSpeed 2 from alpha 1: alpha
		// reaches 0 half a second later, and the panels are then deactivated.
		float t2 = (Time.time - this._hideStartTime) * this.hideSpeed;
		float num2 = Mathf.Lerp(this._hidePanelStartAlpha, 0f, t2);
		this.panel.alpha = num2;
		this.arrowPanel.alpha = num2;
		if (this.panel.alpha <= 0f)
		{
			this.panel.gameObject.SetActive(false);
			this.arrowPanel.gameObject.SetActive(false);
		}
	}

	private void FillInSpecialHintInfo(VersionedName2 specialBlock)
	{
		// The special block's Checksum is used as the sprite name.
		this.cubeSprite.spriteName = specialBlock.Checksum;
		LocalizationService currentLanguageStringTable = LocalizationService.GetCurrentStringTable();
		// Every text is looked up by the block's Name plus a fixed suffix: _title, _description,
		// _statN or _valueN.
		this.title.text = currentLanguageStringTable.GetTextValue(specialBlock.Name + "_title");
		this.description.text = currentLanguageStringTable.GetTextValue(specialBlock.Name + "_description");
		// stringBuilder gathers the stat titles and stringBuilder2 the values; both are passed by
		// ref to AddStat and end up in statTitles and statValues below.
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		// A row is added only when the localized title for that index is non-empty, so an item can
		// show fewer than six stats.
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat1")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat1"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value1"), ref stringBuilder, ref stringBuilder2, null);
		}
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat2")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat2"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value2"), ref stringBuilder, ref stringBuilder2, null);
		}
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat3")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat3"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value3"), ref stringBuilder, ref stringBuilder2, null);
		}
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat4")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat4"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value4"), ref stringBuilder, ref stringBuilder2, null);
		}
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat5")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat5"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value5"), ref stringBuilder, ref stringBuilder2, null);
		}
		if (!string.IsNullOrEmpty(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat6")))
		{
			this.AddStat(currentLanguageStringTable.GetTextValue(specialBlock.Name + "_stat6"), currentLanguageStringTable.GetTextValue(specialBlock.Name + "_value6"), ref stringBuilder, ref stringBuilder2, null);
		}
		this.statValues.text = stringBuilder2.ToString();
		this.statTitles.text = stringBuilder.ToString();
	}

	private void FillInHintInfo()
	{
		// Regular cubes take priority, and the special-items catalog is checked only for types the
		// cube catalog rejects. A type found in neither leaves the previous hint content in place.
		if (this.cubeCatalog.IsCubeValid(this._currentType))
		{
			CubeTypeData data = this.cubeCatalog.CubeTypeDataOf(this._currentType);
			this.FillInCubeHintInfo(data);
			return;
		}
		if (this.specialItems.Contains(this._currentType.ID))
		{
			VersionedName2 specialBlock = this.specialItems.Find(this._currentType.ID);
			// ClearCubeHintInfo runs before the special content is written.
			this.ClearCubeHintInfo();
			this.FillInSpecialHintInfo(specialBlock);
		}
	}

	public TechTreeLayout techTreeLayout;

	/// <summary>
	/// Seconds of continuous hover before the fade in begins.
	/// </summary>
	public float hintDelayTime = 1f;

	/// <summary>
	/// After the delay, alpha rises by showSpeed per second.
	/// </summary>
	public float showSpeed = 1f;

	/// <summary>
	/// A fade out from any starting alpha takes 1/hideSpeed seconds, which is 0.5 s at the default
	/// of 2.
	/// </summary>
	public float hideSpeed = 2f;

	public string nonPremiumText = string.Empty;

	private Camera _uiCam;

	private CubeTypeID _currentType;

	private float _displayStartTime;

	private float _hideStartTime;

	private bool _displayPopup;

	/// <summary>
	/// Not cleared when hover ends, so hovering the same item again skips the refill.
	/// </summary>
	private TechTreeCubeButton _lastTechTreeItem;

	private ICubeCatalog _cubeCatalog;

	private NameCatalog _specialBlocksCatalog;

	private float _hidePanelStartAlpha = 1f;
}
