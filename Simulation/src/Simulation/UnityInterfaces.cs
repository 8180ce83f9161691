/*
 * Declares the component contracts that simulation entities are assembled from. Each interface
 * exposes a narrow slice of a weapon's, projectile's, effect's or machine's data, and one class
 * may implement many of them. Get-only members are values the implementer supplies, while get/set
 * members are settable state that other code may write. Signals go through Dispatcher properties
 * typed by the sending component and a payload, mostly an int. Only the three ping interfaces
 * derive from IComponent.
 */
using Svelto.ES.Legacy;
using UnityEngine;
namespace Simulation
{
	public interface IAimSpeedComponent
	{
		float aimSpeed { get; }
	}
	public interface IAlignmentRectifingComponent
	{
		bool isPaused { get; }
	}
	public interface IAudioOnDisabledComponent
	{
		string audioOnDisabled { get; }
	}
	public interface IAudioOnEnabledComponent
	{
		string audioOnEnabled { get; }
	}
	public interface ICamPingIndicatorSpawnerComponent : IComponent
	{
		void SpawnCamPingIndicator(MapPingBehaviour comp, PingType type);
	}
	public interface ICameraShakeComponent
	{
		CameraShake cameraShake { get; }

		float cameraShakeDuration { get; }

		float cameraShakeMagnitude { get; }

		bool camShakeEnabled { get; }
	}
	/// <summary>
	/// The payloads follow Unity's callbacks: collision dispatchers carry a Collision with contact
	/// data, while trigger dispatchers carry only the other Collider.
	/// </summary>
	public interface ICollisionComponent
	{
		Dispatcher<ICollisionComponent, Collision> onCollisionEnter { get; }
		Dispatcher<ICollisionComponent, Collision> onCollisionExit { get; }
		Dispatcher<ICollisionComponent, Collider> onTriggerEnter { get; }
		Dispatcher<ICollisionComponent, Collider> onTriggerExit { get; }
	}
	public interface ICubeHashCodeComponent
	{
		uint cubeHashCode { get; }
	}
	public interface ICubePositionComponent
	{
		Vector3 position { get; }
		Byte3 gridPos { get; }
	}
	public interface ICurable
	{
		Rigidbody GetRigidbody();
		int GetPlayerId();
	}
	public interface IEnabledComponent
	{
		bool active { get; }
	}
	public interface IFireOrderComponent
	{
		/// <summary>
		/// The sender type is IWeaponOwnerComponent rather than this interface, so a listener
		/// receives a weapon owner component along with the int.
		/// </summary>
		Dispatcher<IWeaponOwnerComponent, int> nextElegibleWeaponToFire { get; }
	}
	/// <summary>
	/// Both timings are settable, and timingsLoaded carries a WeaponSubCategory, so timings can be
	/// written after construction and announced per subcategory.
	/// </summary>
	public interface IFireTimingComponent
	{
		float delayBetweenShots { get; set; }
		float[] groupFirePeriod { get; set; }
		
		Dispatcher<IFireTimingComponent, WeaponSubCategory> timingsLoaded { get; }
	}
	public interface IGameObjectComponent
	{
		GameObject gameObject { get; }
	}
	public interface IHealer
	{
		void InitHealer();
		bool IsActive();
		Vector3 GetPosition();
		FusionShieldCollider GetCylinder();
		FusionShieldCollider[] GetSpheres();
	}
	public interface IInitialTeslaPositionComponent
	{
		Vector3 initialPosition { get; }
		Quaternion initialRotation { get; }
	}
	/// <summary>
	/// defaultTrailTime and the trail objects are read-only, while disableCountdown and
	/// trailResetNeeded are settable, holding the changing part of the trail's state.
	/// </summary>
	public interface ILaserProjectileTrailEffects
	{
		GameObject trailRendererObject { get; }
		TrailRenderer trailRenderer { get; }
		float disableCountdown { get; set; }
		bool trailResetNeeded { get; set; }
		float defaultTrailTime { get; }
	}
	public interface ILaserWeaponAudio
	{
		string audioFire { get; }
		string audioImpactCube { get; }
		string audioImpactPlayerCube { get; }
		string audioImpactElectroplate { get; }
		string audioImpactFeedbackElectroplate { get; }
		string audioImpactMiss { get; }
		string audioImpactSelf { get; }
		string audioImpactFusionShield { get; }
	}
	public interface ILaserWeaponDamage
	{
		float MaxDamageDistance { get; }
		int MinDamage { get; }
		float MinDamageDistance { get; }
	}
	/// <summary>
	/// Every hit prefab comes as a plain and an Enemy-named pair, except impactPrefab, which has no
	/// counterpart.
	/// </summary>
	public interface ILaserWeaponHitVFX
	{
		GameObject projectilePrefab { get; set; }
		GameObject projectilePrefabEnemy { get; set; }
		GameObject successfulImpactPrefab { get; set; }
		GameObject successfulImpactPrefabEnemy { get; set; }
		GameObject impactPrefab { get; set; }
		GameObject protoniumHitPrefab { get; set; }
		GameObject protoniumHitPrefabEnemy { get; set; }
		GameObject fusionShieldHitPrefab { get; set; }
		GameObject fusionShieldHitPrefabEneny { get; set; }
	}
	/// <summary>
	/// Only hasAcquiredLock is settable; the target ids and the transform cannot be changed through
	/// this contract.
	/// </summary>
	public interface ILockOnTargetComponent
	{
		int targetPlayerId { get; }
		int targetMachineId { get; }
		bool hasAcquiredLock { get; set; }
		Transform targetTransform { get; }
	}
	/// <summary>
	/// firePressed uses Dispatcher while zoomPressed uses DispatcherOnChange, so listeners for the
	/// two are written against different types.
	/// </summary>
	public interface IMachineInputComponent
	{
		IMachineControl machineInput { get ; set ; }
		float fire1 { get; set; }
		float fire2 { get; set; }

		Dispatcher<IMachineInputComponent, int> firePressed { get; }
		DispatcherOnChange<IMachineInputComponent, int> zoomPressed { get; }
	}
	public interface IMachineOwnerComponent
	{
		int machineId { get; set; }
		bool isOwnedByMe { get; set; }
	}
	public interface IMachineRootComponent
	{
		GameObject machineRoot { get; }
	}
	public interface IMoveLimitsComponent
	{
		float minHorizAngle { get; }
		float maxHorizAngle { get; }
		float minVerticalAngle { get; }
		float maxVerticalAngle { get; }
	}
	public interface INanoBeamPrefabComponent
	{
		GameObject beamPrefab { get; }
		GameObject beamPrefabEnemy { get; }
	}
	public interface INanoBeamTimeComponent
	{
		float endTime { get; set; }
	}
	public interface INanoCanHealComponent
	{
		bool hitAlly { get; set; }
		bool canHealTarget { get; set; }
	}
	public interface INanoGfxComtrollerComponent
	{
		NanoBeamGfxController controller { get; set; }
	}
	public interface INanoProjectileStats
	{
		float nanoDPS { get; set; }
		float nanoHPS { get; set; }
	}
	public interface IPingMessageDisplayerComponent : IComponent
	{
		void ShowPingMessage(string message, PingType type);
	}
	public interface IPingTypeComponent : IComponent
	{
		void SelectPingType(bool b, PingType type);
	}
	/// <summary>
	/// Four separate channels share one sender type and an int payload, so recoil, camera shake,
	/// muzzle flash and firing sound can each be subscribed on its own.
	/// </summary>
	public interface IPlayAfterEffectsComponent
	{
		Dispatcher<IPlayAfterEffectsComponent, int> applyRecoil { get; }
		Dispatcher<IPlayAfterEffectsComponent, int> applyCamShake { get; }
		Dispatcher<IPlayAfterEffectsComponent, int> playMuzzleFlash { get; }
		Dispatcher<IPlayAfterEffectsComponent, int> playFiringSound { get; }
	}
	public interface IPowerBarDataComponent
	{
		float powerValue { get; set; }
		float fillAmount { get; set; }
		bool progressiveIncrementActive { get; set; }
		
		void PlayNotEnoughPowerAnimation();
	}
	public interface IPowerModuleOwnerComponent
	{
		int ownerId { get; }
	}
	public interface IPredictedProjectilePositionComponent
	{
		Vector3 currentPos { get; set; }
		Vector3 nextPos { get; set; }
	}
	/// <summary>
	/// launchDirection lives on the same component that raises createProjectile as sender, so a
	/// listener can read the direction from it.
	/// </summary>
	public interface IProjectileCreationComponent
	{
		Vector3 launchDirection { get; set; }

		Dispatcher<IProjectileCreationComponent, int> createProjectile { get; }
	}
	/// <summary>
	/// damage is an int while the ratios, scales and boosts are floats, so any float result written
	/// back to damage needs an explicit cast or rounding.
	/// </summary>
	public interface IProjectileDamageStatsComponent
	{
		int damage { get; set; }
		float damageRatioPassedToChassis { get; set; }
		float damageRatioConducted { get; set; }
		float protoniumDamageScale { get; set; }
		float damageBuff { get; set; }
		float overclockBoost { get; set; }
		float initialProtonivity { get; set; }
		float shieldDamageScale { get; set; }
	}
	/// <summary>
	/// prefab, prefab_E and audioEvent recur across the effect interfaces. A class implementing
	/// several of them with public members shares one of each, so distinct values need explicit
	/// interface implementations.
	/// </summary>
	public interface IProjectileEffectExplosionComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
		string audioEvent { get; }
	}
	public interface IProjectileEffectImpactEnvironmentComponent
	{
		GameObject prefab { get; }
		string audioEvent { get; }
	}
	public interface IProjectileEffectImpactFusionShieldComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
		string audioEvent { get; }
	}
	public interface IProjectileEffectImpactProtoniumComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
	}
	public interface IProjectileEffectImpactSecondaryComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
	}
	public interface IProjectileEffectImpactSelfComponent
	{
		GameObject prefab { get; }
		string audioEvent { get; }
	}
	public interface IProjectileEffectImpactShieldComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
		string audioEvent { get; }
		string audioEventHitMe { get; }
	}
	public interface IProjectileEffectImpactSuccessfulComponent
	{
		GameObject prefab { get; }
		GameObject prefab_E { get; }
		string audioEvent { get; }
		string audioEventHitMe { get; }
		string audioEventEnemyHitOther { get; }
	}
	/// <summary>
	/// IProjectileSpeedStatsComponent also declares speed. One public speed on a class implementing
	/// both serves both interfaces unless it is implemented explicitly.
	/// </summary>
	public interface IProjectileMovementStatsComponent
	{
		Vector3 startDirection { get; set; }
		Vector3 startPosition { get; set; }
		Vector3 startVelocity { get; set; }
		float speed { get; set; }
	}
	public interface IProjectileRangeComponent
	{
		float maxRange { get; set; }
	}
	public interface IProjectileSpeedStatsComponent
	{
		float speed { get; set; }
	}
	public interface IProjectileStateComponent
	{
		bool disabled { get; set; }
	}
	public interface IProjectileTimeComponent
	{
		float maxTime { get; set; }
		float startTime { get; set; }
	}
	public interface IRailStateGraphicsData
	{
		GameObject targetingLaserPrefab { get; }
		GameObject targetingLaserPrefabAlly { get; }
		GameObject targetingLaserPrefabEnemy { get; }
		float lasersLength { get; }
	}
	public interface IRecoilForceComponent
	{
		float recoilForce { get; }
	}
	public interface IRigidBodyComponent
	{
		Rigidbody rigidbody { get; }
	}
	/// <summary>
	/// Unlike the laser trail, this holds the projectile object itself and a maxTrailTime instead
	/// of a separate trail object and a defaultTrailTime.
	/// </summary>
	public interface IRocketLauncherProjectileTrailEffects
	{
		GameObject projectile { get; }
		TrailRenderer trailRenderer { get; }
		float disableCountdown { get; set; }
		float maxTrailTime { get; }
		bool trailResetNeeded { get; set; }
	}
	/// <summary>
	/// justFired and lastFireTime are settable, and shotIsGoingTobeFired passes this component as
	/// sender, so a listener can read or update them.
	/// </summary>
	public interface IShootingComponent
	{
		bool justFired { get; set; }
		float lastFireTime { get; set; }
		
		Dispatcher<IShootingComponent, int> shotIsGoingTobeFired { get; }
	}
	/// <summary>
	/// ITeslaEffectComponent declares the same animation member, so a class implementing both gets
	/// one shared Animation unless one is implemented explicitly.
	/// </summary>
	public interface ITeslaAnimationComponent
	{
        Animation animation { get; }
	}
	public interface ITeslaDamageStats
	{
		float teslaDamage { get; set; }
		float teslaCharges { get; set; }
	}
	/// <summary>
	/// isOpen is settable, and four dispatchers raise with this component as sender and an int,
	/// separating enable, disable, collision-exit and trigger-exit signals.
	/// </summary>
	public interface ITeslaEffectComponent
	{
		bool isOpen { get; set; }
		Animation animation { get; }
		string audioLoop { get; }

		Dispatcher<ITeslaEffectComponent, int> teslaEnabled { get; }
		Dispatcher<ITeslaEffectComponent, int> teslaDisabled { get; }
		Dispatcher<ITeslaEffectComponent, int> collisionExit { get; }
		Dispatcher<ITeslaEffectComponent, int> triggerExit { get; }
	}
	public interface ITransformComponent
	{
		UnityEngine.Transform Transform { get; }
	}
}
