/// <summary>
/// Controls one module. Listeners, each with a matching remove, get the ModuleType with an int
/// level or with an IModuleController. It sets cooldown, level, active and powered state, reads
/// cooldown, level, overheating, enabled state and weapon category, and exposes a material plus
/// icon and model objects.
/// </summary>
internal interface IModuleController
{
	void AddModuleLevelListener(System.Action<ModuleType, int> listener);
	void RemoveModuleLevelListener(System.Action<ModuleType, int> listener);
	void AddModuleListener(System.Action<ModuleType, IModuleController> listener);
	void RemoveModuleListener(System.Action<ModuleType, IModuleController> listener);
	void AddModuleChangedListener(System.Action<ModuleType, IModuleController> listener);
	void RemoveModuleChangedListener(System.Action<ModuleType, IModuleController> listener);
	ModuleType GetModuleType();
	void SetCooldown(float cooldown);
	float GetCooldown();
	bool IsOverheated();
	void SetActive(bool active);
	void SetLevel(int level);
	void SetPowered(bool powered);
	int GetLevel();
	bool IsEnabled();
	WeaponSubCategory GetWeaponCategory();
	UnityEngine.Material GetMaterial();
	UnityEngine.GameObject GetIconObject();
	UnityEngine.GameObject GetModelObject();
}
