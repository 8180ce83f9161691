/// <summary>
/// Gathers loosely related engine pieces. CharValue and ArrayElement are typed value wrappers: the
/// first converts other value kinds into a char, the second addresses one cell of an array.
/// MiniMapPingController, CubeLegAudio and several injectable commands wire input, weapon state and
/// per-tier sounds to views and services. TargetSelector turns hit chunks, grouped by target id,
/// into lists of destroyed and damaged cubes. It passes those lists through reconnection, physics,
/// effects, filtering and dispatch services, reusing the same scratch lists for every target.
/// </summary>
internal sealed class CharValue : TypedValueBase
{
    private char value;

    public CharValue()
    {
    }

    public char GetChar()
    {
        return this.value;
    }

    public void SetChar(char newValue)
    {
        this.value = newValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue15()
    {
        return GetChar();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue14(object newValue)
    {
        SetChar(System.Convert.ToChar(newValue));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind ToDescriptor()
    {
        return ValueKind.Char;
    }

    /// <summary>
    /// Converts the other value's payload by its descriptor. The explicit (char) casts keep only
    /// the low 16 bits in an unchecked context, so an Int of 65601 becomes 'A' (65601 − 65536 =
    /// 65). A kind with no case, such as ArrayElement, throws ArgumentOutOfRangeException. Returns
    /// this so calls can chain.
    /// </summary>
    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is copied before the switch, so it is already overwritten when an
        // unsupported kind makes the method throw.
        SetValueType(other.GetValueType());
        switch (other.ToDescriptor())
        {
            case ValueKind.Boolean:
                {
                    SetChar(System.Convert.ToChar(((BooleanValue)other).GetValue()));
                    break;
                }

            case ValueKind.Int:
                {
                    SetChar((char)((IntValue)other).GetValue());
                    break;
                }

            case ValueKind.Long:
                {
                    SetChar((char)((LongValue)other).GetLongValue());
                    break;
                }

            case ValueKind.BoolItem:
                {
                    SetChar((char)((BoolItem)other).GetValue());
                    break;
                }

            case ValueKind.UInt:
                {
                    SetChar((char)((UintValue)other).GetValue());
                    break;
                }

            case ValueKind.DoubleItem:
                {
                    SetChar((char)((DoubleItem)other).GetValue());
                    break;
                }

            case ValueKind.UShort:
                {
                    SetChar((char)((UShortValue)other).GetStoredValue());
                    break;
                }

            case ValueKind.IntPtr:
                {
                    // The IntPtr is narrowed to int before the char cast; on a 64-bit process a
                    // pointer outside the int range throws OverflowException there.
                    SetChar((char)(int)((IntPtrValue)other).GetValue());
                    break;
                }

            case ValueKind.UIntPtr:
                {
                    SetChar((char)(uint)((UIntPtrValue)other).GetValue());
                    break;
                }

            case ValueKind.ObjectHandle:
                {
                    // Unlike the casts above, Convert.ToChar throws OverflowException for numbers
                    // outside 0–65535 rather than truncating them.
                    SetChar(System.Convert.ToChar(((ObjectHandle)other).GetValue()));
                    break;
                }

            case ValueKind.CharItem:
                {
                    SetChar((char)((CharItem)other).GetValue());
                    break;
                }

            case ValueKind.Byte:
                {
                    SetChar((char)((ByteValue)other).GetValue14());
                    break;
                }

            case ValueKind.Char:
                {
                    SetChar(((CharValue)other).GetChar());
                    break;
                }

            case ValueKind.Enum:
                {
                    SetChar(System.Convert.ToChar(((EnumValue)other).GetEnumValue()));
                    break;
                }

            default:
                {
                    throw new System.ArgumentOutOfRangeException();
                }
        }

        return this;
    }

    /// <summary>
    /// The copy gets its own char and the same value type, so later SetChar calls on either
    /// instance do not affect the other.
    /// </summary>
    public override TypedValueBase Clone()
    {
        CharValue copy = new CharValue();
        copy.SetChar(this.value);
        copy.SetValueType(GetValueType());
        return copy;
    }
}

/// <summary>
/// Refers to one cell of a System.Array by keeping the array and an index vector with one entry per
/// dimension. Reads and writes go straight to that array, so every holder of the same array sees
/// them.
/// </summary>
internal sealed class ArrayElement : TypedValueNode
{
    private System.Array array;
    private int[] indices;
    public ArrayElement()
    {
    }

    public System.Array GetArray()
    {
        return this.array;
    }

    public void SetArray(System.Array newArray)
    {
        this.array = newArray;
    }

    public int[] GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(int[] newIndices)
    {
        this.indices = newIndices;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue16()
    {
        // Array.GetValue with an index vector throws ArgumentException when its length differs
        // from the array's rank, and IndexOutOfRangeException when an index is out of bounds.
        return GetArray().GetValue(GetIndices());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue16(object newValue)
    {
        GetArray().SetValue(newValue, GetIndices());
    }

    /// <summary>
    /// The copy holds the same array and the same indices array reference, so both instances
    /// address the same cell and share that index vector.
    /// </summary>
    public override TypedValueBase Clone()
    {
        ArrayElement copy = new ArrayElement();
        copy.SetArray(GetArray());
        copy.SetIndices(GetIndices());
        copy.SetValueType2(GetValueType2());
        copy.SetValueType(GetValueType());
        return copy;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind ToDescriptor()
    {
        return ValueKind.ArrayElement;
    }

    /// <summary>
    /// Only another ArrayElement is accepted; its array, indices and both value types are adopted,
    /// and any other kind throws.
    /// </summary>
    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());
        if (other.ToDescriptor() == ValueKind.ArrayElement)
        {
            ArrayElement element = (ArrayElement)other;
            SetArray(element.GetArray());
            SetIndices(element.GetIndices());
            SetValueType2(element.GetValueType2());
        }

        else
        {
            throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// Two elements match only when they point at the same array instance (reference comparison)
    /// and their index vectors compare equal. Passing a node that is not an ArrayElement throws
    /// InvalidCastException at the cast.
    /// </summary>
    public override bool IsEquivalentTo(TypedValueNode other)
    {
        ArrayElement element = (ArrayElement)other;
        if (GetArray() == element.GetArray())
        {
            return ArrayEqualityHelper.AreEqual(GetIndices(), element.GetIndices());
        }

        return false;
    }
}

/// <summary>
/// Drives the minimap ping UI. Character input opens or closes the ping selector and places it
/// under the mouse. Each tick mirrors the weapon-stats cooldown onto the ping buttons and the
/// progress bar.
/// </summary>
internal sealed class MiniMapPingController : IDependencyAware, Svelto.ES.Legacy.IEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
    private Simulation.IMiniMapViewComponent miniMapView;
    private IPingView2 pingView;
    private IWeaponStats weaponStats;
    private bool isOnCooldown;
    private bool isSelectorActive;
    public MiniMapPingController()
    {
    }

    void IDependencyAware.OnDependenciesInjected()
    {
    }

    public System.Type[] AcceptedComponents()
    {
        return new System.Type[]
        {
            typeof(Simulation.IMiniMapViewComponent),
            typeof(IPingView2),
            typeof(IInputCharacterRelay),
            typeof(IWeaponStats)
        };
    }

    public void Add(Svelto.ES.Legacy.IComponent component)
    {
        // The branches form an else-if chain, so a component implementing several of these
        // interfaces is handled only by the first one that matches.
        if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).AddCharacterInputListener(new System.Action<InputCharacterData>(OnInputCharacter));
        }

        else
        {
            if (component is Simulation.IMiniMapViewComponent)
            {
                miniMapView = component as Simulation.IMiniMapViewComponent;
            }

            else
            {
                if (component is IPingView2)
                {
                    pingView = component as IPingView2;
                }

                else
                {
                    if (component is IWeaponStats)
                    {
                        weaponStats = component as IWeaponStats;
                    }
                }
            }
        }
    }

    public void Remove(Svelto.ES.Legacy.IComponent component)
    {
        if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).RemoveCharacterInputListener(new System.Action<InputCharacterData>(OnInputCharacter));
        }

        else
        {
            if (component is Simulation.IMiniMapViewComponent)
            {
                miniMapView = null;
            }

            else
            {
                if (component is IPingView2)
                {
                    pingView = null;
                }

                else
                {
                    if (component is IWeaponStats)
                    {
                        weaponStats = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Treats GetSpreadAngle as the remaining time and GetFireRate as the full duration; any
    /// positive remainder counts as cooldown. For example, remaining 0.5 of 2 sets the bar to 0.75.
    /// isOnCooldown limits button toggling to the moments when cooldown starts and ends, not every
    /// frame. Both weaponStats and pingView must have been added before ticking.
    /// </summary>
    public void Tick(float deltaTime)
    {
        float remaining = weaponStats.GetSpreadAngle();
        float duration = weaponStats.GetFireRate();
        if (remaining > 0f)
        {
            if (!isOnCooldown)
            {
                SetPingButtonsEnabled(false);
                isOnCooldown = true;
            }

            pingView.SetProgressBarValue(1f - remaining / duration);
        }

        else
        {
            if (isOnCooldown)
            {
                SetPingButtonsEnabled(true);
                pingView.SetProgressBarValue(0f);
                isOnCooldown = false;
            }
        }
    }

    /// <summary>
    /// Slots 16–18 of input.data are the three ping inputs. Any positive value opens the selector,
    /// and all non-positive values close it. The position and scale are set only on opening, so the
    /// selector stays where it first appeared while an input is held.
    /// </summary>
    private void OnInputCharacter(InputCharacterData input)
    {
        float scaledHalfSize, unscaledHalfSize;
        float firstPing = input.data[16];
        float thirdPing = input.data[18];
        float secondPing = input.data[17];
        if (firstPing > 0f || thirdPing > 0f || secondPing > 0f)
        {
            if (!isSelectorActive)
            {
                pingView.SetPingSelectorActive(true);
                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159224), Fabric.EventAction.PlaySound);
                scaledHalfSize = miniMapView.GetScaledHalfMapSize();
                unscaledHalfSize = miniMapView.GetUnscaledHalfMapSize();
                UnityEngine.Vector2 pixelOffset = miniMapView.GetPixelOffset();
                UnityEngine.Vector3 mousePosition = UnityEngine.Input.mousePosition;
                // x counts pixels leftward from the right screen edge plus the view's pixel
                // offset, and y counts upward minus that offset.
                UnityEngine.Vector3 mapPosition = new UnityEngine.Vector3(UnityEngine.Screen.width - mousePosition.x + pixelOffset.x, mousePosition.y - pixelOffset.y, mousePosition.z);
                // Pixels become map units by dividing by the scaled map width (2 × scaled half
                // size) and multiplying by the unscaled width, with x negated. For example, half
                // sizes 100 and 50 with mapPosition (40, 60) give (−20, 30).
                pingView.SetPingSelectorPosition(new UnityEngine.Vector3(-(mapPosition.x / (scaledHalfSize * 2f) * unscaledHalfSize * 2f), (mapPosition.y / (scaledHalfSize * 2f) * unscaledHalfSize * 2f), mapPosition.z));
                // The selector is drawn at scale 2 when the mouse lies past the map area and at
                // 1.5 inside it.
                if (IsOutsideMap(UnityEngine.Input.mousePosition))
                {
                    pingView.SetPingSelectorScale(2f);
                }

                else
                {
                    pingView.SetPingSelectorScale(1.5f);
                }

                isSelectorActive = true;
            }
        }

        else
        {
            if (isSelectorActive)
            {
                pingView.SetPingSelectorActive(false);
                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159164), Fabric.EventAction.PlaySound);
                isSelectorActive = false;
            }
        }
    }

    private bool IsOutsideMap(UnityEngine.Vector3 screenPosition)
    {
        UnityEngine.Vector2 pixelOffset = miniMapView.GetPixelOffset();
        float scaledHalfSize = miniMapView.GetScaledHalfMapSize();
        UnityEngine.Vector3 mapPosition = new UnityEngine.Vector3(UnityEngine.Screen.width - screenPosition.x + pixelOffset.x, screenPosition.y - pixelOffset.y, screenPosition.z);
        // A point counts as outside only when a coordinate exceeds the full scaled width. With a
        // scaled half size of 100, an x of 250 is outside and an x of 150 is not.
        if (mapPosition.x > (scaledHalfSize * 2f) || mapPosition.y > (scaledHalfSize * 2f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The three ping types are always enabled or disabled together.
    /// </summary>
    private void SetPingButtonsEnabled(bool enabled)
    {
        pingView.SetButtonsEnabledOfType(Simulation.PingType.MOVE_HERE, enabled);
        pingView.SetButtonsEnabledOfType(Simulation.PingType.GOING_HERE, enabled);
        pingView.SetButtonsEnabledOfType(Simulation.PingType.DANGER, enabled);
    }
}

internal sealed class ResetSessionCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private CommandData data;
    private TargetHierarchyMap uiService;
    private BoardService boardService;
    private EventBusService saveService;
    private CombatEventHub timerService;
    private RadarSpottingTracker audioService;
    private CloakEngine sessionService;
    public ResetSessionCommand()
    {
    }

    Svelto.Command.ICommand Svelto.Command.IInjectableCommand<object>.Inject(object dependency)
    {
        // A dependency that is not CommandData leaves data null, and Execute then dereferences it.
        data = dependency as CommandData;
        return this;
    }

    /// <summary>
    /// Applies four resets to the same entity id, in this order.
    /// </summary>
    void Svelto.Command.ICommand.Execute()
    {
        SaveService.ResetEntity(data.EntityId);
        AudioService.UnignoreEntity(data.EntityId);
        TimerService.RaiseToggled(data.EntityId, true);
        SessionService.EndInvisibility(data.EntityId);
    }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap UiService
    {
        private get
        {
            return uiService;
        }

        set
        {
            uiService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal BoardService BoardService
    {
        private get
        {
            return boardService;
        }

        set
        {
            boardService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal EventBusService SaveService
    {
        private get
        {
            return saveService;
        }

        set
        {
            saveService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CombatEventHub TimerService
    {
        private get
        {
            return timerService;
        }

        set
        {
            timerService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal RadarSpottingTracker AudioService
    {
        private get
        {
            return audioService;
        }

        set
        {
            audioService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CloakEngine SessionService
    {
        private get
        {
            return sessionService;
        }

        set
        {
            sessionService = value;
        }
    }
}

internal sealed class ForwardCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private ValueSerializer data;
    private AlignmentRectifierEffectController gameService;
    public ForwardCommand()
    {
    }

    [Svelto.IoC.Inject]
    public AlignmentRectifierEffectController GameService
    {
        private get
        {
            return gameService;
        }

        set
        {
            gameService = value;
        }
    }

    public Svelto.Command.ICommand Inject(object dependency)
    {
        data = dependency as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        // Forwards only the Value of the injected ValueSerializer to the effect controller.
        GameService.PlayEffect(data.Value);
    }
}

internal sealed class CommandException : System.Exception
{
    public CommandException(string message) : base(message)
    {
    }
}

/// <summary>
/// Plays per-tier leg sounds. Attach and detach are one-shots on the leg itself. The movement loop,
/// snap and release play on a child audio object that UpdateLegs moves to the leg closest to the
/// camera.
/// </summary>
internal sealed class CubeLegAudio
{
    private static System.Collections.Generic.Dictionary<int, string> attachSounds;
    private static System.Collections.Generic.Dictionary<int, string> detachSounds;
    private static System.Collections.Generic.Dictionary<int, string> movementLoopSounds;
    private static System.Collections.Generic.Dictionary<int, string> snapSounds;
    private static System.Collections.Generic.Dictionary<int, string> releaseSounds;
    /// <summary>
    /// -1 means no tier has been computed yet, and StartLoop plays nothing while it stays there.
    /// </summary>
    private int tier = -1;
    private UnityEngine.Transform audioSource;
    private UnityEngine.Transform cameraTransform;
    private string currentLoopSound;
    private bool isMoving;
    private bool isSnapped;
    public CubeLegAudio(UnityEngine.GameObject owner)
    {
        // The audio object is parented to the owner at zero local offset, so it follows the owner
        // between UpdateLegs repositionings. The main camera is captured once here and is needed
        // when this constructor runs.
        UnityEngine.GameObject sourceObject = new UnityEngine.GameObject(ResourceStrings.Lookup(-700158026));
        audioSource = sourceObject.transform;
        audioSource.parent = owner.transform;
        audioSource.localPosition = UnityEngine.Vector3.zero;
        audioSource.localRotation = UnityEngine.Quaternion.identity;
        cameraTransform = UnityEngine.Camera.main.transform;
    }

    /// <summary>
    /// Each table maps tiers 7–10 to one sound event, and looking up any other tier throws
    /// KeyNotFoundException.
    /// </summary>
    static CubeLegAudio()
    {
        System.Collections.Generic.Dictionary<int, string> sounds = new System.Collections.Generic.Dictionary<int, string>();
        sounds.Add(7, ResourceStrings.Lookup(-700158043));
        sounds.Add(8, ResourceStrings.Lookup(-700158073));
        sounds.Add(9, ResourceStrings.Lookup(-700157959));
        sounds.Add(10, ResourceStrings.Lookup(-700157989));
        attachSounds = sounds;
        sounds = new System.Collections.Generic.Dictionary<int, string>();
        sounds.Add(7, ResourceStrings.Lookup(-700158150));
        sounds.Add(8, ResourceStrings.Lookup(-700158178));
        sounds.Add(9, ResourceStrings.Lookup(-700158094));
        sounds.Add(10, ResourceStrings.Lookup(-700158122));
        detachSounds = sounds;
        sounds = new System.Collections.Generic.Dictionary<int, string>();
        sounds.Add(7, ResourceStrings.Lookup(-700158133));
        sounds.Add(8, ResourceStrings.Lookup(-700159828));
        sounds.Add(9, ResourceStrings.Lookup(-700159871));
        sounds.Add(10, ResourceStrings.Lookup(-700159774));
        movementLoopSounds = sounds;
        sounds = new System.Collections.Generic.Dictionary<int, string>();
        sounds.Add(7, ResourceStrings.Lookup(-700159804));
        sounds.Add(8, ResourceStrings.Lookup(-700159940));
        sounds.Add(9, ResourceStrings.Lookup(-700159980));
        sounds.Add(10, ResourceStrings.Lookup(-700159988));
        snapSounds = sounds;
        sounds = new System.Collections.Generic.Dictionary<int, string>();
        sounds.Add(7, ResourceStrings.Lookup(-700159899));
        sounds.Add(8, ResourceStrings.Lookup(-700159907));
        sounds.Add(9, ResourceStrings.Lookup(-700159563));
        sounds.Add(10, ResourceStrings.Lookup(-700159571));
        releaseSounds = sounds;
    }

    public void OnLegAttached(Simulation.CubeLeg leg)
    {
        Fabric.EventManager.Instance.PostEvent(attachSounds[leg.tier], Fabric.EventAction.PlaySound, null, leg.gameObject);
    }

    public void OnLegDetached(Simulation.CubeLeg leg)
    {
        Fabric.EventManager.Instance.PostEvent(detachSounds[leg.tier], Fabric.EventAction.PlaySound, null, leg.gameObject);
    }

    private void SetMoving(bool moving)
    {
        if (moving)
        {
            StartLoop();
        }

        else
        {
            StopLoop();
        }
    }

    /// <summary>
    /// Stopping first keeps at most one loop playing; currentLoopSound remembers which event to
    /// stop later.
    /// </summary>
    private void StartLoop()
    {
        StopLoop();
        if (tier >= 0)
        {
            currentLoopSound = movementLoopSounds[tier];
            Fabric.EventManager.Instance.PostEvent(currentLoopSound, Fabric.EventAction.PlaySound, null, audioSource.gameObject);
        }
    }

    private void StopLoop()
    {
        if (currentLoopSound != null)
        {
            Fabric.EventManager.Instance.PostEvent(currentLoopSound, Fabric.EventAction.StopSound, null, audioSource.gameObject);
            currentLoopSound = null;
        }
    }

    /// <summary>
    /// isSnapped makes snap and release alternate, so repeated calls of either one play only once
    /// until the other runs.
    /// </summary>
    private void PlaySnap()
    {
        if (!isSnapped)
        {
            isSnapped = true;
            Fabric.EventManager.Instance.PostEvent(snapSounds[tier], Fabric.EventAction.PlaySound, null, audioSource.gameObject);
        }
    }

    private void PlayRelease()
    {
        if (isSnapped)
        {
            isSnapped = false;
            Fabric.EventManager.Instance.PostEvent(releaseSounds[tier], Fabric.EventAction.PlaySound, null, audioSource.gameObject);
        }
    }

    /// <summary>
    /// Aggregates all legs that have a transform. The robot counts as moving if any counted leg is
    /// airborne or has graphics Down without Front. The tier is the rounded mean of the counted
    /// tiers: tiers 7, 8 and 8 give 23 / 3 ≈ 7.67, which rounds to 8. Mathf.RoundToInt sends halves
    /// to the even number, so 7.5 becomes 8 and 8.5 becomes 8.
    /// </summary>
    public void UpdateLegs(System.Collections.Generic.List<Simulation.CubeLeg> legs)
    {
        Simulation.CubeLeg leg;
        bool moving, snapped, held;
        int i;
        FaceRotationTracker legData;
        float tierSum;
        RotorState graphics;
        float closestDistance;
        Simulation.CubeLeg closestLeg;
        float distance;
        UnityEngine.Vector3 cameraPosition = cameraTransform.position;
        moving = false;
        snapped = false;
        held = false;
        tierSum = 0f;
        int legCount = 0;
        closestDistance = float.MaxValue;
        closestLeg = null;
        // Legs without a transform are skipped and left out of the average below.
        for (i = 0; i < legs.Count; i++)
        {
            leg = legs[i];
            legData = leg.legData;
            graphics = leg.legGraphics;
            if (leg.T == null)
            {
                continue;
            }

            moving |= !legData.isGrounded || (graphics.Down && !graphics.Front);
            snapped |= legData.isSnapped;
            held |= legData.IsHeld();
            tierSum += leg.tier;
            legCount++;
            // Squared distance is enough for picking the nearest leg and avoids a square root.
            distance = (leg.T.position - cameraPosition).sqrMagnitude;
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestLeg = leg;
            }
        }

        tier = UnityEngine.Mathf.RoundToInt(tierSum / legCount);
        // Snap takes priority over release, and release over movement. The loop changes only when
        // the moving flag flips, and isMoving is not updated while legs are snapped or held.
        if (snapped)
        {
            PlaySnap();
        }

        else
        {
            if (held)
            {
                PlayRelease();
            }

            else
            {
                if (isMoving != moving)
                {
                    isMoving = moving;
                    SetMoving(moving);
                }
            }
        }

        // If no leg had a transform, the audio object keeps its previous position.
        if (closestLeg != null)
        {
            audioSource.position = closestLeg.position;
        }
    }
}

internal sealed class BatchAbilityCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private WeightedIndexData data;
    private AbilityService abilityService;
    public BatchAbilityCommand()
    {
    }

    [Svelto.IoC.Inject]
    public AbilityService AbilityService
    {
        private get
        {
            return abilityService;
        }

        set
        {
            abilityService = value;
        }
    }

    public Svelto.Command.ICommand Inject(object dependency)
    {
        data = dependency as WeightedIndexData;
        return this;
    }

    /// <summary>
    /// Pairs each index with the weight at the same position, so ItemWeights must be at least as
    /// long as ItemIndices.
    /// </summary>
    public void Execute()
    {
        System.Collections.Generic.List<int> indices = data.ItemIndices;
        System.Collections.Generic.List<float> weights = data.ItemWeights;
        for (int i = 0; i < indices.Count; i++)
        {
            AbilityService.SetItemWeight(indices[i], weights[i], false);
        }
    }
}

/// <summary>
/// Converts hit chunks into damage for each target. damagedCubes and destroyedCubes are scratch
/// lists that are cleared and refilled for every target, so at any time they hold only the current
/// target's cubes. disconnectedCubes is scratch space used only inside ReconnectCubes.
/// </summary>
internal sealed class TargetSelector
{
    private Svelto.DataStructures.FasterList<Cube> damagedCubes = new Svelto.DataStructures.FasterList<Cube>(100);
    private Svelto.DataStructures.FasterList<Cube> destroyedCubes = new Svelto.DataStructures.FasterList<Cube>(100);
    private Svelto.DataStructures.FasterList<Cube> disconnectedCubes = new Svelto.DataStructures.FasterList<Cube>();
    private EntityDispatcher targetCache;
    private ComponentAssignService entityLookup;
    private RigidbodyRegistry physicsLookup;
    private TargetRegistry targetFlagService;
    private TargetHierarchyMap targetIndex;
    private TargetViewRegistry targetRegistry;
    private ShieldTargetRegistry resultFilter;
    private TargetTracker damageService;
    private DamageHandler effectsService;
    private CommandFactory2 eventBridge;
    private EntityEventHub collisionService;
    private CubeCountTracker threatService;
    private TargetRegistry2 rangeService;
    public TargetSelector()
    {
    }

    [Svelto.IoC.Inject]
    internal EntityDispatcher TargetCache
    {
        private get
        {
            return targetCache;
        }

        set
        {
            targetCache = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ComponentAssignService EntityLookup
    {
        private get
        {
            return entityLookup;
        }

        set
        {
            entityLookup = value;
        }
    }

    [Svelto.IoC.Inject]
    internal RigidbodyRegistry PhysicsLookup
    {
        private get
        {
            return physicsLookup;
        }

        set
        {
            physicsLookup = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry TargetFlagService
    {
        private get
        {
            return targetFlagService;
        }

        set
        {
            targetFlagService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap TargetIndex
    {
        private get
        {
            return targetIndex;
        }

        set
        {
            targetIndex = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetViewRegistry TargetRegistry
    {
        private get
        {
            return targetRegistry;
        }

        set
        {
            targetRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ShieldTargetRegistry ResultFilter
    {
        private get
        {
            return resultFilter;
        }

        set
        {
            resultFilter = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetTracker DamageService
    {
        private get
        {
            return damageService;
        }

        set
        {
            damageService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal DamageHandler EffectsService
    {
        private get
        {
            return effectsService;
        }

        set
        {
            effectsService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CommandFactory2 EventBridge
    {
        private get
        {
            return eventBridge;
        }

        set
        {
            eventBridge = value;
        }
    }

    [Svelto.IoC.Inject]
    internal EntityEventHub CollisionService
    {
        private get
        {
            return collisionService;
        }

        set
        {
            collisionService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CubeCountTracker ThreatService
    {
        private get
        {
            return threatService;
        }

        set
        {
            threatService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry2 RangeService
    {
        private get
        {
            return rangeService;
        }

        set
        {
            rangeService = value;
        }
    }

    /// <summary>
    /// Treats each run of consecutive chunks with the same Id as one target and flushes it when the
    /// Id changes. Ids [3, 3, 5, 3] process target 3 with two cubes, then 5, then 3 again with one
    /// cube. Returns true if any processed target is flagged as a player.
    /// </summary>
    public bool SelectTargets(System.Collections.Generic.List<ChunkInfo> chunks, int attackerId, TargetType targetType)
    {
        int currentId;
        IWorldGrid grid;
        int i;
        bool anyPlayerHit = false;
        damagedCubes.Clear();
        destroyedCubes.Clear();
        currentId = -1;
        grid = null;
        // The first chunk is handled before the loop so the loop can start at index 1 and compare
        // against an existing currentId.
        if (chunks.Count > 0)
        {
            ChunkInfo first = chunks[0];
            currentId = first.Id;
            // A target gets a grid only if it is indexed and in range. Otherwise grid stays null,
            // its chunks are skipped and ProcessTarget returns false for it.
            if (TargetIndex.Contains(TargetType.Player, currentId))
            {
                int firstIndex = TargetIndex.GetValue(TargetType.Player, currentId);
                if (RangeService.ContainsTarget(TargetType.Player, firstIndex))
                {
                    grid = TargetRegistry.GetView(TargetType.Player, currentId);
                    CollectCube(grid, first);
                }
            }
        }

        for (i = 1; i < chunks.Count; i++)
        {
            ChunkInfo chunk = chunks[i];
            if (chunk.Id == currentId)
            {
                CollectCube(grid, chunk);
            }

            else
            {
                if (ProcessTarget(attackerId, currentId, grid, targetType))
                {
                    anyPlayerHit = true;
                }

                currentId = chunk.Id;
                grid = null;
                damagedCubes.Clear();
                destroyedCubes.Clear();
                if (TargetIndex.Contains(TargetType.Player, currentId))
                {
                    int index = TargetIndex.GetValue(TargetType.Player, currentId);
                    if (RangeService.ContainsTarget(TargetType.Player, index))
                    {
                        grid = TargetRegistry.GetView(TargetType.Player, currentId);
                        CollectCube(grid, chunk);
                    }
                }
            }
        }

        // Flushes the last run. With no chunks, grid is still null, so this returns false.
        if (ProcessTarget(attackerId, currentId, grid, targetType))
        {
            anyPlayerHit = true;
        }

        return anyPlayerHit;
    }

    /// <summary>
    /// A chunk counts only when ResultFilter.AdvanceCharge accepts it. A cube whose pendingDamage
    /// exactly equals maxHealth is destroyed, and any other accepted cube is damaged.
    /// </summary>
    private void CollectCube(IWorldGrid grid, ChunkInfo chunk)
    {
        if (grid != null)
        {
            Cube cube = grid.GetChunkData(chunk.Position).GetOwner();
            if (ResultFilter.AdvanceCharge(chunk.Id, cube, chunk.Level))
            {
                if (cube.pendingDamage == cube.maxHealth)
                {
                    destroyedCubes.Add(cube);
                }

                else
                {
                    damagedCubes.Add(cube);
                }
            }
        }
    }

    /// <summary>
    /// Returns false without side effects when there is no grid or rigidbody. Destroyed cubes are
    /// reconnected before any service sees them, because ReconnectCubes moves cubes with no free
    /// neighbour out of the list. The threat, physics queue, effects, filter and dispatch services
    /// then receive the same lists in that order.
    /// </summary>
    private bool ProcessTarget(int attackerId, int targetId, IWorldGrid grid, TargetType targetType)
    {
        if (grid == null)
        {
            return false;
        }

        int i, j;
        UnityEngine.Rigidbody body = PhysicsLookup.Get(TargetType.Player, targetId);
        if (body == null)
        {
            return false;
        }

        int targetIndex = TargetIndex.GetValue(TargetType.Player, targetId);
        bool isPlayer = TargetFlagService.IsPlayer(TargetType.Player, targetIndex);
        if (destroyedCubes.Count > 0)
        {
            // After this call, destroyedCubes keeps only cubes that found a parent again; the
            // others were handed to ResultFilter.UpdateTargets.
            ReconnectCubes(destroyedCubes, grid, targetId);
        }

        ThreatService.OnCubesAdded(attackerId, targetType, targetIndex, destroyedCubes);
        PhysicsColliderCache colliderCache = EntityLookup.GetColliderCache(TargetType.Player, targetId);
        DamageService.QueueTargets(targetId, body, destroyedCubes, isPlayer, colliderCache, TargetType.Player);
        EffectsService.AddDamage(body, destroyedCubes, damagedCubes, targetId, TargetType.Player);
        ResultFilter.RemoveTargets(destroyedCubes, damagedCubes, TargetType.Player, targetId);
        TargetCache.Dispatch(attackerId, targetIndex, destroyedCubes, damagedCubes, targetType);
        // pendingDamage is zeroed only after every service has read it, so the next hit on these
        // cubes starts from nothing.
        for (i = 0; i < destroyedCubes.Count; i++)
        {
            destroyedCubes[i].pendingDamage = 0;
        }

        for (j = 0; j < damagedCubes.Count; j++)
        {
            damagedCubes[j].pendingDamage = 0;
        }

        return isPlayer;
    }

    /// <summary>
    /// Restores every pending cube on the target's grid to full health, clears its hit and damage
    /// counters and unselects its node.
    /// </summary>
    public void ResetTargets(TargetType targetType, int targetId)
    {
        IWorldGrid grid = TargetRegistry.GetView(targetType, targetId);
        System.Collections.Generic.HashSet<Cube> cubes = grid.GetPendingEntities();
        System.Collections.Generic.HashSet<Cube>.Enumerator enumerator = cubes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Cube cube = enumerator.Current;
            cube.health = cube.maxHealth;
            cube.hitCount = 0;
            cube.pendingDamage = 0;
            cube.accumulatedDamage = 0;
            cube.GetNode().isSelected = false;
        }
    }

    /// <summary>
    /// Sorts cubes by current health: 0 means destroyed, anything else means damaged. Every cube is
    /// then set back to maxHealth. Unlike ProcessTarget, this does no null checks and skips the
    /// threat, physics queue and dispatch services.
    /// </summary>
    internal void ApplyHits(System.Collections.Generic.HashSet<Cube> cubes, TargetType targetType, int targetId)
    {
        Cube cube;
        UnityEngine.Rigidbody body;
        PhysicsColliderCache colliderCache;
        IWorldGrid grid = TargetRegistry.GetView(targetType, targetId);
        destroyedCubes.Clear();
        damagedCubes.Clear();
        System.Collections.Generic.HashSet<Cube>.Enumerator enumerator = cubes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            cube = enumerator.Current;
            if (cube.health == 0)
            {
                destroyedCubes.Add(cube);
            }

            else
            {
                damagedCubes.Add(cube);
            }

            // Health is restored inside the loop because the destroyed/damaged split has already
            // been recorded for this cube.
            cube.health = cube.maxHealth;
        }

        body = PhysicsLookup.Get(targetType, targetId);
        colliderCache = EntityLookup.GetColliderCache(targetType, targetId);
        if (destroyedCubes.Count > 0)
        {
            ReconnectCubes(destroyedCubes, grid, targetId);
            // Collider bounds weights and rigidbody mass are adjusted only when some cube was
            // destroyed, and only for the cubes still left after reconnection.
            colliderCache.RecomputeBoundsWeights(destroyedCubes);
            PhysicsGroupUtility.AdjustMass(body, null, destroyedCubes);
        }

        EffectsService.AddDamage(body, destroyedCubes, damagedCubes, targetId, targetType);
        ResultFilter.RemoveTargets(destroyedCubes, damagedCubes, targetType, targetId);
    }

    /// <summary>
    /// Links each cube's node both ways with every unselected connected child. It then takes the
    /// child with the smallest depth as the new parent, with the first one winning ties: depths 4,
    /// 2, 2 choose index 1. A cube with a parent is marked dirty, unselected and its object
    /// reactivated. A cube without one gets health 0 and pendingDamage 0 and is removed from the
    /// list.
    /// </summary>
    private void ReconnectCubes(Svelto.DataStructures.FasterList<Cube> cubes, IWorldGrid grid, int targetId)
    {
        Cube cube;
        int j, i;
        Svelto.DataStructures.FasterList<BuildingNode> children;
        BuildingNode child;
        int k;
        for (i = 0; i < cubes.Count; i++)
        {
            cube = cubes[i];
            children = cube.GetNode().GetConnectedChildren();
            int bestIndex;
            int bestDepth = int.MaxValue;
            bestIndex = -1;
            for (j = 0; j < children.Count; j++)
            {
                child = children[j];
                if (!child.isSelected)
                {
                    cube.GetNode().AddChild(child);
                    child.AddChild(cube.GetNode());
                    if (child.GetDepth() < bestDepth)
                    {
                        bestDepth = children[j].GetDepth();
                        bestIndex = j;
                    }
                }
            }

            if (bestIndex != -1)
            {
                grid.MarkDirty(cube);
                cube.GetNode().SetParent(children[bestIndex]);
                cube.GetNode().isSelected = false;
                UnityEngine.GameObject cubeObject = grid.GetChunkObject(cube.gridPosition);
                if (cubeObject != null)
                {
                    cubeObject.SetActive(true);
                }
            }

            else
            {
                disconnectedCubes.Add(cube);
                cube.health = 0;
                cube.pendingDamage = 0;
            }
        }

        // Removal waits until after the scan so the outer loop's indices stay valid while it
        // iterates.
        for (k = disconnectedCubes.Count - 1; k >= 0; k--)
        {
            cubes.UnorderredRemove(disconnectedCubes[k]);
        }

        if (disconnectedCubes.Count > 0)
        {
            ResultFilter.UpdateTargets(disconnectedCubes, null, TargetType.Player, targetId);
        }

        // The shared scratch list is emptied so the next call starts without stale cubes.
        disconnectedCubes.Clear();
    }
}
