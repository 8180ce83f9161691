/*
 * Overlay that registers itself with the injected PlatoonController on Start and starts hidden;
 * the controller then shows or hides it through SetActive.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class PlatoonBlocker : MonoBehaviour
{
	private PlatoonController _platoonPresenter;

	[Inject]
	internal PlatoonController platoonPresenter
	{
		private get
		{
			return _platoonPresenter;
		}
		set
		{
			_platoonPresenter = value;
		}
	}

	private void Start()
	{
		platoonPresenter.SetPlatoonBlocker(this);
		SetActive(false);
	}

	public void SetActive(bool value)
	{
		base.gameObject.SetActive(value);
	}
}
