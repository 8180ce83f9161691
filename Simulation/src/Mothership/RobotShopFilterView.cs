/*
 * Builds the rank-range entries of an NGUI popup list and reports the chosen entry's index to a
 * callback. SetRobotRankFilter must run after Awake and before OnChange, Reset or GetValue can
 * work, since it fills the list and stores the callback. _prevIndex is the shared state: it holds
 * the last reported index and suppresses repeat callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Mothership
{
	public sealed class RobotShopFilterView : MonoBehaviour
	{
		private UInt32 _prevIndex;
		private UIPopupList _popupList;
		private Action<UInt32> _onFilterUpdated;

		public readonly static CultureInfo COST_CULTURE_INFO = CultureInfo.InvariantCulture;

		private void Awake()
		{
			_popupList = GetComponent<UIPopupList>();

			if(_popupList != null)
				EventDelegate.Add(_popupList.onChange, OnChange);
		}

		/// <summary>
		/// Entry 0 is "any"; entry i+1 spans from robotRank[i-1]'s value to robotRank[i]'s value.
		/// With values 500 and 1500 plus one more rank, the entries are any, 0–500, 500–1.5k and
		/// "1.5k". The last rank's value is never read.
		/// </summary>
		internal void SetRobotRankFilter(List<DamageCalculator> robotRank, Action<uint> onFilterUpdated)
		{
			_onFilterUpdated = onFilterUpdated;
			_popupList.items.Clear();
			_popupList.items.Add(StringTableBase<StringTable>.Instance.GetString("STR_ANY"));

			var strLowBound = "0";

			var strBuilder = new StringBuilder();
			
			for(var i = 0; i < robotRank.Count-1; ++i)
			{				
				var dto = robotRank[i];

				strBuilder.Length = 0;
				
				// Values of 1000000 or more are shown in millions with one decimal, and values of
				// 1000 or more in thousands; 2500 becomes "2.5" plus the thousand shorthand.
				if (1000000 <= dto.GetBaseDamage()) {
					strBuilder.AppendFormat("{0}{1}", ((double)(dto.GetBaseDamage())/1000000.0).ToString("F1", COST_CULTURE_INFO), StringTableBase<StringTable>.Instance.GetString("STR_DIVISION_RANK_SHORTHAND"));
				} else if (1000 <= dto.GetBaseDamage()) {
					strBuilder.AppendFormat("{0}{1}", ((double)(dto.GetBaseDamage())/1000.0).ToString("F1", COST_CULTURE_INFO), StringTableBase<StringTable>.Instance.GetString("STR_THOUSAND_RANK_SHORTHAND"));
				} else {
					strBuilder.Append(dto.GetBaseDamage());
				}

				_popupList.items.Add(StringTableBase<StringTable>.Instance.GetString("STR_SELECT_DIVISION_RANK_RANGE").Replace("{0}", strLowBound).Replace("{1}", strBuilder.ToString()));

				strLowBound = strBuilder.ToString();
			}

			// The final entry holds only the previous upper bound, so it stands for that value and
			// above.
			_popupList.items.Add(strLowBound);

			_popupList.value = _popupList.items[0];
		}

		public void OnChange()
		{
			var index = (uint)_popupList.items.IndexOf(_popupList.value);

			// The callback fires only for a new index, and only once a callback has been set.
			if(index != _prevIndex && _onFilterUpdated != null)
			{
				_prevIndex = index;
				_onFilterUpdated(index);
			}
		}

		public UInt32 GetValue()
		{
			return _prevIndex;
		}

		public void Reset()
		{
			// Clearing _prevIndex first means the change from resetting the value does not trigger
			// the callback.
			_prevIndex = 0;
			_popupList.value = _popupList.items[0];
		}
	}
}
