/// <summary>
/// Hands out pooled projectiles for each weapon type and creates new ones on demand. Every Fire
/// method first stores the prefab for the shooter's side in m_PrefabGameObject. It then asks the
/// matching pool for an instance under the prefab's name, passing a factory delegate. The pool
/// calls that delegate only when it has nothing to reuse, and the delegate reads m_PrefabGameObject
/// at that moment. The factory, entity root and pools are all set by injection, and
/// PreallocateWeapon uses the same delegates to fill pools ahead of time.
/// </summary>
internal sealed class ProjectileSpawner
{
    /// <summary>
    /// Factories are created once in the constructor and reused for every Use and Preallocate call,
    /// so no new delegate is allocated per shot.
    /// </summary>
    private readonly System.Func<Simulation.LaserProjectileMonoBehaviour> createLaser;

    private readonly System.Func<Simulation.PlasmaProjectileMonoBehaviour> createPlasma;

    private readonly System.Func<Simulation.AeroflakProjectileMonoBehaviour> createAeroflak;

    private readonly System.Func<Simulation.RocketLauncherProjectileMonoBehaviour> createRocket;

    /// <summary>
    /// Shared state between callers and factories: each Fire and PreallocateWeapon call must set it
    /// before the pool may invoke a factory. A factory builds whatever prefab was stored last.
    /// </summary>
    private global::UnityEngine.GameObject m_PrefabGameObject;

    private Svelto.Factories.IGameObjectFactory gameObjectFactory;

    private Simulation.LaserProjectileObjectPool laserPool;

    private Simulation.PlasmaProjectileObjectPool plasmaPool;

    private Simulation.AeroflakProjectileObjectPool aeroflakPool;

    private Simulation.RocketLauncherProjectileObjectPool rocketPool;

    private Svelto.ES.UnityEnginesRoot unityRoot;

    [Svelto.IoC.Inject]
    public Svelto.Factories.IGameObjectFactory GameObjectFactory
    {
        get
        {
            return gameObjectFactory;
        }
        set
        {
            gameObjectFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public Simulation.LaserProjectileObjectPool LaserPool
    {
        get
        {
            return laserPool;
        }
        set
        {
            laserPool = value;
        }
    }

    [Svelto.IoC.Inject]
    public Simulation.PlasmaProjectileObjectPool PlasmaPool
    {
        get
        {
            return plasmaPool;
        }
        set
        {
            plasmaPool = value;
        }
    }

    [Svelto.IoC.Inject]
    public Simulation.AeroflakProjectileObjectPool AeroflakPool
    {
        get
        {
            return aeroflakPool;
        }
        set
        {
            aeroflakPool = value;
        }
    }

    [Svelto.IoC.Inject]
    public Simulation.RocketLauncherProjectileObjectPool RocketPool
    {
        get
        {
            return rocketPool;
        }
        set
        {
            rocketPool = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.ES.UnityEnginesRoot UnityRoot
    {
        get
        {
            return unityRoot;
        }
        set
        {
            unityRoot = value;
        }
    }

    /// <summary>
    /// The lambdas capture this and read the injected properties only when invoked. They may be
    /// built before injection, but they must not run until GameObjectFactory, UnityRoot and the
    /// pools are set.
    /// </summary>
    public ProjectileSpawner()
    {
        createLaser = (() =>
        {
            // Builds the instance and registers it as an entity with the engines root, keyed by
            // its Unity instance id.
            global::UnityEngine.GameObject val = GameObjectFactory.Build(m_PrefabGameObject);
            UnityRoot.BuildEntity(val.GetInstanceID(), val);
            // Renames the instance to the prefab name, the same string used as the pool key.
            val.name = m_PrefabGameObject.name;
            global::Simulation.LaserProjectileMonoBehaviour component = val.GetComponent<global::Simulation.LaserProjectileMonoBehaviour>();
            // Adds an auto-recycle component that holds the laser pool, the pool key and the
            // projectile script.
            LaserProjectileAutoRecycleBehaviour laserProjectileAutoRecycleBehaviour = val.AddComponent<LaserProjectileAutoRecycleBehaviour>();
            laserProjectileAutoRecycleBehaviour.SetPool(LaserPool, m_PrefabGameObject.name);
            laserProjectileAutoRecycleBehaviour.SetScript(component);
            return component;
        });
        // Plasma uses a method group instead of a lambda, but CreatePlasmaProjectile follows the
        // same build, register, rename and attach steps.
        createPlasma = CreatePlasmaProjectile;
        createAeroflak = (() =>
        {
            global::UnityEngine.GameObject val = GameObjectFactory.Build(m_PrefabGameObject);
            UnityRoot.BuildEntity(val.GetInstanceID(), val);
            val.name = m_PrefabGameObject.name;
            global::Simulation.AeroflakProjectileMonoBehaviour component = val.GetComponent<global::Simulation.AeroflakProjectileMonoBehaviour>();
            AeroflakProjectileAutoRecycleBehaviour aeroflakProjectileAutoRecycleBehaviour = val.AddComponent<AeroflakProjectileAutoRecycleBehaviour>();
            aeroflakProjectileAutoRecycleBehaviour.SetPool(AeroflakPool, m_PrefabGameObject.name);
            aeroflakProjectileAutoRecycleBehaviour.SetScript(component);
            return component;
        });
        createRocket = (() =>
        {
            global::UnityEngine.GameObject val = GameObjectFactory.Build(m_PrefabGameObject);
            UnityRoot.BuildEntity(val.GetInstanceID(), val);
            val.name = m_PrefabGameObject.name;
            global::Simulation.RocketLauncherProjectileMonoBehaviour component = val.GetComponent<global::Simulation.RocketLauncherProjectileMonoBehaviour>();
            RocketLauncherProjectileAutoRecycleBehaviour rocketLauncherProjectileAutoRecycleBehaviour = val.AddComponent<RocketLauncherProjectileAutoRecycleBehaviour>();
            rocketLauncherProjectileAutoRecycleBehaviour.SetPool(RocketPool, m_PrefabGameObject.name);
            rocketLauncherProjectileAutoRecycleBehaviour.SetScript(component);
            return component;
        });
    }

    public void FireLaser(global::Simulation.LaserWeaponShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction)
    {
        // Enemy-owned weapons use the enemy prefab, and all others use the regular one. Because
        // the pool key is the prefab name, each variant is pooled separately.
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.LaserProjectileMonoBehaviour val = LaserPool.Use(m_PrefabGameObject.name, createLaser);
        // A reused instance may be inactive, so it is activated before its parameters are set.
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
    }

    public void FirePlasma(global::Simulation.PlasmaWeaponShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction)
    {
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.PlasmaProjectileMonoBehaviour val = PlasmaPool.Use(m_PrefabGameObject.name, createPlasma);
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
        // Plasma also takes weapon-specific parameters after the generic ones. Aeroflak does the
        // same, and rockets additionally take lock-on data and a target.
        val.SetProjectileParamaters(node);
    }

    public void FireAeroflak(global::Simulation.AeroflakWeaponShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction)
    {
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.AeroflakProjectileMonoBehaviour val = AeroflakPool.Use(m_PrefabGameObject.name, createAeroflak);
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
        val.SetProjectileParamaters(node);
    }

    public void FireRocket(ref global::Simulation.RocketLauncherShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction, ref global::Simulation.LockOnData lockOnData, global::UnityEngine.Transform target)
    {
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.RocketLauncherProjectileMonoBehaviour val = RocketPool.Use(m_PrefabGameObject.name, createRocket);
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
        val.SetProjectileParamaters(node, lockOnData, target);
    }

    /// <summary>
    /// Nano shots use the laser pool, the laser factory and only the generic parameters.
    /// </summary>
    public void FireNano(global::Simulation.NanoWeaponShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction)
    {
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.LaserProjectileMonoBehaviour val = LaserPool.Use(m_PrefabGameObject.name, createLaser);
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
    }

    /// <summary>
    /// Rail shots reuse the laser pool and laser projectile type, like nano beams.
    /// </summary>
    public void FireRail(global::Simulation.RailWeaponShootingNode node, ref global::UnityEngine.Vector3 origin, ref global::UnityEngine.Vector3 direction)
    {
        m_PrefabGameObject = ((!node.weaponOwner.isEnemy) ? node.projectilePrefabComponent.projectilePrefab : node.projectilePrefabComponent.projectilePrefabEnemy);
        global::Simulation.LaserProjectileMonoBehaviour val = LaserPool.Use(m_PrefabGameObject.name, createLaser);
        val.gameObject.SetActive(true);
        val.SetGenericProjectileParamaters(node, origin, direction);
    }

    /// <summary>
    /// Fills the pool matching the weapon category under the prefab's name. Laser, rail and nano
    /// weapons share the laser pool with 2 instances, plasma and aeroflak get 2 each, and rocket
    /// and seeker get 10.
    /// </summary>
    public void PreallocateWeapon(global::UnityEngine.GameObject prefab, WeaponCategory weaponCategory)
    {
        m_PrefabGameObject = prefab;
        switch (weaponCategory)
        {
            case WeaponCategory.LaserCannon:
            case WeaponCategory.RailGun:
            case WeaponCategory.NanoBeam:
                LaserPool.Preallocate(m_PrefabGameObject.name, 2, createLaser);
                break;
            case WeaponCategory.PlasmaCannon:
                PlasmaPool.Preallocate(m_PrefabGameObject.name, 2, createPlasma);
                break;
            case WeaponCategory.Aeroflak:
                AeroflakPool.Preallocate(m_PrefabGameObject.name, 2, createAeroflak);
                break;
            case WeaponCategory.RocketLauncher:
            case WeaponCategory.Seeker:
                RocketPool.Preallocate(m_PrefabGameObject.name, 10, createRocket);
                break;
            // Any category without a case throws. TeslaRam is listed after default but still
            // matches its own case, so it allocates nothing and does not throw.
            default:
                throw new global::System.ArgumentOutOfRangeException(ResourceStrings.Lookup(-700155678), (object)weaponCategory, (string)null);
            case WeaponCategory.TeslaRam:
                break;
        }
    }

    private global::Simulation.PlasmaProjectileMonoBehaviour CreatePlasmaProjectile()
    {
        global::UnityEngine.GameObject val = GameObjectFactory.Build(m_PrefabGameObject);
        UnityRoot.BuildEntity(val.GetInstanceID(), val);
        val.name = m_PrefabGameObject.name;
        global::Simulation.PlasmaProjectileMonoBehaviour component = val.GetComponent<global::Simulation.PlasmaProjectileMonoBehaviour>();
        PlasmaProjectileAutoRecycleBehaviour plasmaProjectileAutoRecycleBehaviour = val.AddComponent<PlasmaProjectileAutoRecycleBehaviour>();
        plasmaProjectileAutoRecycleBehaviour.SetPool(PlasmaPool, m_PrefabGameObject.name);
        plasmaProjectileAutoRecycleBehaviour.SetScript(component);
        return component;
    }
}
