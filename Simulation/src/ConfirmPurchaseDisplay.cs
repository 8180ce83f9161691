/*
 * Fills the purchase confirmation labels from the injected cart whenever the panel is enabled, so
 * the values refresh only when the panel is shown again. A single StringBuilder is cleared and
 * reused for each label.
 */
using System.Text;

using UnityEngine;

using Svelto.IoC;


public sealed class ConfirmPurchaseDisplay : MonoBehaviour
{
	public UILabel numSCCubes;
	public UILabel totalSC;
	
	public UILabel numHCCubes;
	public UILabel totalHC;
	
	private StringBuilder _sb = new StringBuilder();
	
	[Inject]
	internal CubeCartInventory depotCart
	{
		private get;
		set;
	}
	
	void Start()
	{}
	
	void OnEnable()
	{
		UpdateDisplay();
	}
	
	void UpdateDisplay()
	{
		_sb.Length = 0;
		// calc total SC
		if (depotCart.GetCartValue().softCurrency >= depotCart.GetSellValue())
			_sb.Append(depotCart.GetCartValue().softCurrency - depotCart.GetSellValue());
		else
			_sb.AppendFormat("-{0}", depotCart.GetSellValue() - depotCart.GetCartValue().softCurrency);
		
		totalSC.text = _sb.ToString();
		
		// calc spend/gain SC cubes
		_sb.Length = 0;
		// Buying more cubes than are sold shows a minus sign. For example, 5 bought and 2 sold
		// shows "-3". Equal counts show "-0".
		if (depotCart.GetTotalCount(CurrencyType.SC) >= depotCart.GetTotalCount(CurrencyType.SellSC))
			_sb.AppendFormat("-{0} {1}", depotCart.GetTotalCount(CurrencyType.SC) - depotCart.GetTotalCount(CurrencyType.SellSC), StringTableBase<StringTable>.Instance.GetString("Cash_Currency"));
		else
			_sb.AppendFormat("+{0} {1}", depotCart.GetTotalCount(CurrencyType.SellSC) - depotCart.GetTotalCount(CurrencyType.SC), StringTableBase<StringTable>.Instance.GetString("Cash_Currency"));
		
		numSCCubes.text = _sb.ToString();	
		
		// calc total HC
		totalHC.text = depotCart.GetCartValue().hardCurrency.ToString();
		
		// calc spend/gain HC cubes
		_sb.Length = 0;
		
		// Hard-currency cubes are only ever spent here, so the minus sign is always added.
		_sb.AppendFormat("-{0} {1}", depotCart.GetTotalCount(CurrencyType.HC), StringTableBase<StringTable>.Instance.GetString("Cash_Currency"));
		
		numHCCubes.text = _sb.ToString();
		
		totalSC.color = depotCart.PrimaryColor;
		numSCCubes.color = depotCart.SecondaryColor;
	}
}
