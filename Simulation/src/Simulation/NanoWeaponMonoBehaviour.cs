/*
 * Inspector component for a nano weapon that implements many component interfaces, mostly by
 * explicit implementation over a public serialized field or an auto-property. Inspector values are
 * read only through those interfaces, while the auto-properties hold runtime state that other code
 * writes. The event dispatchers exist only after Awake, so their getters return null before it
 * runs.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public sealed class NanoWeaponMonoBehaviour : MonoBehaviour, IWeaponFiringAudioComponent,
																 IWeaponNoFireAudioComponent,
																 IFireTimingComponent,
																 IProjectileRangeComponent,
																 IProjectileSpeedStatsComponent,
																 IProjectileEffectImpactEnvironmentComponent,
																 IProjectileEffectImpactSelfComponent,
																 IProjectileEffectImpactSuccessfulComponent,
																 IRecoilForceComponent,
																 IShootingComponent,
																 IHitSomethingComponent,
																 INanoGfxComtrollerComponent,
																 INanoBeamPrefabComponent,
																 INanoBeamAudioComponent,
																 INanoCanHealComponent,
	                                                             INanoBeamTimeComponent
	{
		/// <summary>
		/// Default recoil, read through IRecoilForceComponent.recoilForce.
		/// </summary>
		public float recoilForce = 10f;
		#region IProjectileEffectImpactEnvironmentComponent

		/// <summary>
		/// Prefab and audio event read through IProjectileEffectImpactEnvironmentComponent.
		/// </summary>
		public GameObject impactEnvironmentPrefab;
		GameObject IProjectileEffectImpactEnvironmentComponent.prefab { get { return impactEnvironmentPrefab; } }

		public string impactEnvironmentAudioEvent;
		string IProjectileEffectImpactEnvironmentComponent.audioEvent { get { return impactEnvironmentAudioEvent; } }
		#endregion

		#region IProjectileEffectImpactSelfComponent

		public GameObject impactSelfPrefab;
		GameObject IProjectileEffectImpactSelfComponent.prefab { get { return impactSelfPrefab; } }

		public string impactSelfAudioEvent;
		string IProjectileEffectImpactSelfComponent.audioEvent { get { return impactSelfAudioEvent; } }
		#endregion

		#region IProjectileEffectImpactSuccessfulComponent

		/// <summary>
		/// Two prefabs, exposed as prefab and prefab_E, and three audio events, all read through
		/// IProjectileEffectImpactSuccessfulComponent.
		/// </summary>
		public GameObject	impactSuccessfulPrefab;
		GameObject IProjectileEffectImpactSuccessfulComponent.prefab { get { return impactSuccessfulPrefab; } }

		public GameObject	impactSuccessfulPrefab_E;
		GameObject IProjectileEffectImpactSuccessfulComponent.prefab_E { get { return impactSuccessfulPrefab_E; } }

		public string hitAudioEvent;
		string IProjectileEffectImpactSuccessfulComponent.audioEvent { get { return hitAudioEvent; } }

		public string enemyHasHitPlayerAudioEvent;
		string IProjectileEffectImpactSuccessfulComponent.audioEventHitMe { get { return enemyHasHitPlayerAudioEvent; } }

		public string enemyHasHitOtherAudioEvent;
		string IProjectileEffectImpactSuccessfulComponent.audioEventEnemyHitOther { get { return enemyHasHitOtherAudioEvent; } }

		#endregion

		#region IWeaponFiringAudioComponent

		public string firingAudio;
		string IWeaponFiringAudioComponent.firingAudio { get { return firingAudio; } }

		public string noFireAudio;
		string IWeaponNoFireAudioComponent.noFireAudio { get { return noFireAudio; } }
		#endregion

		#region IFireTimingComponent

		/// <summary>
		/// Exposed as timingsLoaded; delayBetweenShots and groupFirePeriod have no initial value,
		/// so they read 0 and null until written.
		/// </summary>
		Dispatcher<IFireTimingComponent, WeaponSubCategory>	_fireTimingsLoaded;
		Dispatcher<IFireTimingComponent, WeaponSubCategory> IFireTimingComponent.timingsLoaded { get { return _fireTimingsLoaded; } }

		float 	IFireTimingComponent.delayBetweenShots { get; set; }
		float[] IFireTimingComponent.groupFirePeriod { get; set; }
		#endregion

		#region IProjectileRangeComponent

		/// <summary>
		/// Reads 0 until other code writes it.
		/// </summary>
		float	IProjectileRangeComponent.maxRange { get; set; }
		#endregion

		#region IProjectileSpeedStatsComponent

		float	IProjectileSpeedStatsComponent.speed { get; set; }
		#endregion

		#region IShootingComponent

		/// <summary>
		/// Exposed as shotIsGoingTobeFired; justFired and lastFireTime start as false and 0.
		/// </summary>
		Dispatcher<IShootingComponent, int> _shotReady;
		Dispatcher<IShootingComponent, int> IShootingComponent.shotIsGoingTobeFired { get { return _shotReady; } }

		bool	IShootingComponent.justFired { get; set; }
		float	IShootingComponent.lastFireTime { get; set; }
		#endregion

		#region IHitSomethingComponent

		/// <summary>
		/// There is one dispatcher per hit category, each exposed read-only under the matching
		/// IHitSomethingComponent member.
		/// </summary>
		Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemy;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemy				{ get { return _hitEnemy; } }


		Dispatcher<IHitSomethingComponent, HitInfo> _hitAlly;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitAlly					{ get { return _hitAlly; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemySplash;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemySplash			{ get { return _hitEnemySplash; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitShield;
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitShield                { get { return _hitShield; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitSelf;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSelf					{ get { return _hitSelf; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitEnvironment;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnvironment			{ get { return _hitEnvironment; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitProtonium;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitProtonium				{ get { return _hitProtonium; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitFusionShield;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitFusionShield			{ get { return _hitFusionShield; } }

		Dispatcher<IHitSomethingComponent, HitInfo> _hitSecondaryImpact;
		Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSecondaryImpact		{ get { return _hitSecondaryImpact; } }

		/// <summary>
		/// Creates all eleven dispatchers and passes this component to each.
		/// </summary>
		void Awake()
		{
			_fireTimingsLoaded	= new Dispatcher<IFireTimingComponent, WeaponSubCategory>(this);
			_shotReady			= new Dispatcher<IShootingComponent, int>(this);
			_hitEnemy			= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitAlly			= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitEnemySplash		= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitShield          = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitSelf			= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitEnvironment		= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitProtonium		= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitFusionShield	= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
			_hitSecondaryImpact	= new Dispatcher<IHitSomethingComponent, HitInfo>(this);
		}

		#endregion

		float IRecoilForceComponent.recoilForce { get { return recoilForce; } }

		/// <summary>
		/// Null until assigned through INanoGfxComtrollerComponent.controller.
		/// </summary>
		NanoBeamGfxController _gfxController;
		NanoBeamGfxController INanoGfxComtrollerComponent.controller { get { return _gfxController; } set { _gfxController = value; } }

		public GameObject beamPrefab;
		GameObject INanoBeamPrefabComponent.beamPrefab
		{
			get { return beamPrefab; }
		}
		/// <summary>
		/// Exposed as beamPrefabEnemy.
		/// </summary>
		public GameObject beamPrefab_E;
		GameObject INanoBeamPrefabComponent.beamPrefabEnemy
		{
			get { return beamPrefab_E; }
		}

		/// <summary>
		/// Each audio default comes from ResourceStrings.Lookup with a fixed key, and serialized
		/// inspector values replace these defaults when the object loads.
		/// </summary>
		public string laserStartAudio      = ResourceStrings.Lookup(-700161964);
		string INanoBeamAudioComponent.laserStartAudio
		{
			get { return laserStartAudio; }
		}

		public string laserLoopAudio       = ResourceStrings.Lookup(-700161609);
		string INanoBeamAudioComponent.laserLoopAudio
		{
			get { return laserLoopAudio; }
		}

		public string laserEndAudio        = ResourceStrings.Lookup(-700161623);
		string INanoBeamAudioComponent.laserEndAudio
		{
			get { return laserEndAudio; }
		}

		public string disruptorStartAudio  = ResourceStrings.Lookup(-700161654);
		string INanoBeamAudioComponent.disruptorStartAudio
		{
			get { return disruptorStartAudio; }
		}

		public string disruptorLoopAudio   = ResourceStrings.Lookup(-700161580);
		string INanoBeamAudioComponent.disruptorLoopAudio
		{
			get { return disruptorLoopAudio; }
		}

		public string disruptorEndAudio    = ResourceStrings.Lookup(-700161743);
		string INanoBeamAudioComponent.disruptorEndAudio
		{
			get { return disruptorEndAudio; }
		}

		public string hitGroundAudio       = ResourceStrings.Lookup(-700161763);
		string INanoBeamAudioComponent.hitGroundAudio
		{
			get { return hitGroundAudio; }
		}

		/// <summary>
		/// The heal flags start false and endTime starts at 0 until other code sets them.
		/// </summary>
		bool INanoCanHealComponent.hitAlly { get; set; }
		bool INanoCanHealComponent.canHealTarget { get; set; }
		float INanoBeamTimeComponent.endTime { get; set; }
	}


}
