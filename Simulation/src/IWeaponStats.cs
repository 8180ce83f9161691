/// <summary>
/// A weapon's stats component. Ammo count, max ammo, reload time, fire rate and spread angle each
/// have a getter and setter, while reserve ammo has only a getter. Per-target damage, shots,
/// cooldown and spread live in dictionaries keyed by GameObject, returned whole by the getters and
/// set one target at a time; targets can be added, removed, cleared or reset.
/// </summary>
internal interface IWeaponStats : Svelto.ES.Legacy.IComponent
{
	int GetAmmoCount();
	int GetMaxAmmo();
	int GetReserveAmmo();
	float GetReloadTime();
	float GetFireRate();
	float GetSpreadAngle();
	System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetDamageByTarget();
	System.Collections.Generic.Dictionary<UnityEngine.GameObject, int> GetShotsByTarget();
	System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetCooldownByTarget();
	System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetSpreadByTarget();
	void SetAmmoCount(int count);
	void SetMaxAmmo(int count);
	void SetReloadTime(float time);
	void SetFireRate(float rate);
	void SetSpreadAngle(float angle);
	void AddTarget(UnityEngine.GameObject target);
	void RemoveTarget(UnityEngine.GameObject target);
	void ClearTarget(UnityEngine.GameObject target);
	void ResetTarget(UnityEngine.GameObject target);
	void SetDamage(UnityEngine.GameObject target, float damage);
	void SetShots(UnityEngine.GameObject target, int shots);
	void SetCooldown(UnityEngine.GameObject target, float cooldown);
	void SetSpreadForTarget(UnityEngine.GameObject target, float spread);
}
