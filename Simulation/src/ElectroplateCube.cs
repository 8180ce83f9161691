/// <summary>
/// Handles the look and sound of an electroplate shield block, while an ElectroplateShieldRecharger
/// built after injection receives this component and the injected services. Update invokes every
/// handler subscribed to OnElectroPlateTick once per frame. Start gathers the child materials that
/// use a looked-up shader name, and UpdateShields pushes a shield fraction into them. The public
/// Play and Stop methods post Fabric sound events on this game object. LevelUp rescales the
/// charging delay from the value captured in Awake and passes the level data on to the recharger.
/// </summary>
public class ElectroplateCube : UnityEngine.MonoBehaviour, IDependencyAware, ILevelUpReceiver
{
    public const string SHIELD_GLOW_SHADER_NAME = "Robocraft/Component/Electroplate";

    private const string GLOW_SHADER_PARAMETER_NAME = "_GlowStrength";

    private const string BLIP_SPEED_SHADER_PARAMETER_NAME = "_blipSpeed";

    private const string SHIELDS_RECHARGING_SOUND_EFFECT = "KUB_kube_elecplate_repair";

    private const string SHIELDS_ZERO_LEVEL_SOUND_EFFECT = "KUB_kube_elecplate_deactivate";

    private const string SHIELDS_ZERO_LEVEL_FEEDBACK_SOUND_EFFECT = "KUB_kube_elecplate_deactivate_player";

    private const string SHIELDS_ZERO_LEVEL_WARNING_LOOP_SOUND_EFFECT = "KUB_kube_elecplate_warning_loop";

    private const float MAX_GLOW_VALUE = 1f;

    /// <summary>
    /// Null until dependencies are injected, and null again after OnDestroy; OnEnable and OnDestroy
    /// check for that.
    /// </summary>
    private ElectroplateShieldRecharger _electroplatePresenter;

    /// <summary>
    /// Filled once in Start with the per-renderer material instances that Renderer.materials
    /// returns.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.Material> _shieldGlowingMaterials;

    /// <summary>
    /// Only y is ever written here, so x, z and w stay zero.
    /// </summary>
    private UnityEngine.Vector4 _blipSpeedShaderParameter;

    public float chargingDisabledTime;

    public float rechargeTime;

    public float glowMaxValue;

    public float blipSpeedMaxValue;

    public float outlineMaxGlow;

    /// <summary>
    /// Inspector value captured in Awake, so repeated level-ups scale from the base value instead
    /// of compounding.
    /// </summary>
    private float _initialChargingDisabledTime;

    /// <summary>
    /// Starts as an empty delegate, so Update can invoke it without a null check even when nothing
    /// has subscribed.
    /// </summary>
    private System.Action tick;

    public ElectroplateCube()
    {
        this.chargingDisabledTime = 10f;
        this.rechargeTime = 2f;
        this.glowMaxValue = 5f;
        this.blipSpeedMaxValue = 0.5f;
        this.outlineMaxGlow = 1f;
        this.tick = delegate()
        {
            return;
        };
        return;
    }

    /// <summary>
    /// Handlers added here run once per frame from Update; both accessors lock on the instance.
    /// </summary>
    internal event System.Action OnElectroPlateTick
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {

            this.tick += value;
            return;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {

            this.tick -= value;
            return;
        }
    }

    [Svelto.IoC.Inject]
    internal EventBus spawnDispatcher { private get; set; }

    [Svelto.IoC.Inject]
    internal TargetRegistry playerTeamsContainer { private get; set; }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap playerMachinesContainer { private get; set; }

    [Svelto.IoC.Inject]
    internal ProjectileRegistry electroplatesManager { private get; set; }

    [Svelto.IoC.Inject]
    internal IPlayerBuffs playerBuffManagerClient { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {

        // Built only after injection, because Initialize needs the injected services.
        this._electroplatePresenter = new ElectroplateShieldRecharger(this);
        this._electroplatePresenter.Initialize(this.spawnDispatcher, this.playerTeamsContainer, this.playerMachinesContainer, this.electroplatesManager, this.playerBuffManagerClient);
        return;
    }

    public void LevelUp(OverclockerLevelData levelData)
    {
        // Example: a base of 10 and an electroplateRechargeTime of 0.8 give a chargingDisabledTime
        // of 8.
        this.chargingDisabledTime = this._initialChargingDisabledTime * levelData.electroplateRechargeTime;
        this._electroplatePresenter.ApplyElectroplateUpgrade(levelData);
        return;
    }

    private void Awake()
    {

        this._shieldGlowingMaterials = new System.Collections.Generic.List<UnityEngine.Material>();
        // Captured here, before any level-up can change the value.
        this._initialChargingDisabledTime = this.chargingDisabledTime;
        return;
    }

    private void OnDestroy()
    {

        if (this._electroplatePresenter == null)
        {
            return;
        }

        this._electroplatePresenter.Cleanup();
        this._electroplatePresenter = null;
        return;
    }

    private void OnEnable()
    {

        if (this._electroplatePresenter == null)
        {
            return;
        }

        // Re-enabling resets the recharge; this is skipped while the recharger is not yet built or
        // already cleaned up.
        this._electroplatePresenter.ResetRecharge();
        return;
    }

    private void OnDisable()
    {
        this._electroplatePresenter.StopWarnings();
        return;
    }

    private void Start()
    {

        // Passing true includes inactive children, so their materials are collected too.
        UnityEngine.Renderer[] componentsInChildren = base.GetComponentsInChildren<UnityEngine.Renderer>(true);

        foreach (UnityEngine.Renderer renderer in componentsInChildren)
        {

            UnityEngine.Material[] array = renderer.materials;

            foreach (UnityEngine.Material material in array)
            {

                // Keeps only materials whose shader name equals the looked-up name; all others are
                // ignored.
                if (!material.shader.name.Equals(ResourceStrings.Lookup(-700111062)))
                {
                    continue;
                }

                this._shieldGlowingMaterials.Add(material);
            }
        }

        return;
    }

    private void Update()
    {

        this.tick();
        return;
    }

    public void PlayZeroShieldWarningLoop()
    {
        // Play and Stop post the same looked-up event on this game object, so
        // StopZeroShieldWarningLoop ends the loop that is started here.
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110987), Fabric.EventAction.PlaySound, null, base.gameObject);
        return;
    }

    public void StopZeroShieldWarningLoop()
    {
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110987), Fabric.EventAction.StopSound, null, base.gameObject);
        return;
    }

    public void PlayZeroShieldsSound()
    {
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700111009), Fabric.EventAction.PlaySound, null, base.gameObject);
        return;
    }

    public void PlayZeroShieldsSoundFeedback()
    {
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700112709), Fabric.EventAction.PlaySound, null, base.gameObject);
        return;
    }

    public void StopRechargingSound()
    {
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700112754), Fabric.EventAction.StopSound, null, base.gameObject);
        return;
    }

    public void StartRechargingSound()
    {
        Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700112754), Fabric.EventAction.PlaySound, null, base.gameObject);
        return;
    }

    public void UpdateShields(float shieldsNormalizedPercent)
    {

        // Blink speed scales with the shield fraction: at 0.6 with the default maximum of 0.5, y
        // becomes 0.3.
        this._blipSpeedShaderParameter.y = shieldsNormalizedPercent * this.blipSpeedMaxValue;
        int num = 0;
        int num2 = this._shieldGlowingMaterials.Count;

        while (num < num2)
        {
            // The fraction goes to the first parameter as it is, so its range is whatever the
            // caller passes.
            this._shieldGlowingMaterials[num].SetFloat(ResourceStrings.Lookup(-700112658), shieldsNormalizedPercent);
            this._shieldGlowingMaterials[num].SetVector(ResourceStrings.Lookup(-700112678), this._blipSpeedShaderParameter);
            num++;
        }

        return;
    }
}
