/*
 * Keeps the Fabric audio manager's language in step with the localization language, applying it
 * once on injection and again on every change.
 */
using Svelto.Context;

internal sealed class LocalizationFabricSync : IDependencyAware, IWaitForFrameworkDestruction
{
	public void OnDependenciesInjected()
	{
		ApplyLanguage();
		Localization.onLocalize += ApplyLanguage;
	}

	public void OnFrameworkDestroyed()
	{
		Localization.onLocalize -= ApplyLanguage;
	}

	private void ApplyLanguage()
	{
		Fabric.FabricManager.Instance.SetLanguageByName(Localization.language);
	}
}
