/*
 * Shows one shared loading overlay and blocks keyboard shortcuts while any request is pending.
 */
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class RobotShopLoadingPresenter
	{
		int _loadingReqCount;

		GameObject _loadingScreen;

		[Inject]
		internal GuiScreenManager ShortCutController{ private get; set; }
		[Inject]
		internal IGameObjectFactory ObjectFactory{ private get; set; }
		/// <summary>
		/// The overlay is built once and kept. Each call adds one to the count of pending requests.
		/// </summary>
		public void NotifyLoading()
		{
			if(_loadingScreen == null)
			{
				_loadingScreen = ObjectFactory.Build("LoadingScreenPref");
				_loadingScreen.name = "LoadingScreenpref [Generic]";
				_loadingScreen.SetActive(false);

				_loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString("STR_PLEASE_PATIENT");
			}
			
			_loadingReqCount++;
			_loadingScreen.SetActive(true);
			ShortCutController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		}

		public void NotifyLoadingDone()
		{			
			// Each NotifyLoading needs a matching call here. The overlay hides, and shortcuts come
			// back, only when the count drops to zero.
			_loadingReqCount--;

			if(_loadingReqCount == 0)
			{
				_loadingScreen.SetActive(false);
				ShortCutController.SetShortCutMode(ShortCutMode.AllShortCuts);
			}
		}
	}
}
