/*
 * Hides and shows the registered avatars together with a lighting object and a particle holder.
 * The object and holder arrive through the avatar event source's pair event, which is subscribed
 * once dependencies are injected. Hiding records the lighting object's active state so that
 * showing restores it rather than forcing it on.
 */
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;
using UnityEngine;

class AvatarVisibilityController : IDependencyAware
{
	void IDependencyAware.OnDependenciesInjected()
	{
		AvatarEvents.AddPairListener(OnAvatarHidden);
	}

	[Inject]
	public AvatarEventSource AvatarEvents { private get; set; }

	/// <summary>
	/// Returns the live list, not a copy, so callers that add hiders to it change what Hide and
	/// Show act on.
	/// </summary>
	public List<AvatarHider> GetAvatarHiders()
	{
		return currentAvatar;
	}

	public void HideAvatars()
	{
		foreach (var currentAvatar in GetAvatarHiders())
		{
			currentAvatar.HideAvatar();
			currentAvatar.ResetCameraPositionAndRotationToDefault();
		}
		if (lightingObject != null)
		{
			lightingObjectWasActive = lightingObject.activeSelf;
			lightingObject.SetActive(false);
		}
		if (particleSystemHolder != null)
		{
			particleSystemHolder.SetActive(false);
		}
	}

	public void ShowAvatars()
	{
		foreach (var currentAvatar in GetAvatarHiders())
		{
			currentAvatar.ShowAvatar();
			currentAvatar.ResetCameraPositionAndRotationToDefault();
		}
		if (lightingObject != null)
		{
			// If Show runs without a prior Hide, the field's initial true turns the lighting on.
			lightingObject.SetActive(lightingObjectWasActive);
		}
		if (particleSystemHolder != null)
		{
			particleSystemHolder.SetActive(true);
		}
	}

	private void OnAvatarHidden(GameObject lightingHolder, GameObject particleSystemHolderIN)
	{
		lightingObject = lightingHolder;
		particleSystemHolder = particleSystemHolderIN;
	}

	#region "Variables"
	private GameObject lightingObject;
	private GameObject particleSystemHolder;
	private bool lightingObjectWasActive = true;

	private List<AvatarHider> currentAvatar = new List<AvatarHider>();
	#endregion
}
