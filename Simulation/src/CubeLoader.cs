/*
 * Loads a machine model into the world grid. StartLoadingMachine first trims cubes for which the
 * inventory reports a deficit, then runs DoSetup as a task. When dependencies are injected, a
 * colour palette request is sent; its result is cached, and a failure behaviour is kept to be
 * reported once framework initialization happens, which also marks the loader not ready. Listener
 * add/remove methods are synchronized, and both events start as no-op delegates so invoking them
 * never needs a null check. ShowLoadingScreen and LoadingEnded pair up to swap in, then restore,
 * the shortcut mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed partial class CubeLoader : IDependencyAware, IWaitForFrameworkInitialization
{
    private GameObject factoryBuilder;
    private ShortCutMode shortCutMode;
    private ColorPaletteData cachedPaletteData;
    private ServiceBehaviour serviceBehaviour;

    /// <summary>
    /// Starts with an empty lambda so invoking it works with no subscribers.
    /// </summary>
    private Action<uint> onMachineFinallyPased = cubeID => { };
    private Action<Vector3, Vector3> onMachineValidated = (pos, validPos) => { };

    [Inject] internal IWorldGrid Machines { private get; set; }
    [Inject] internal ICubeCatalog CubeCatalog { private get; set; }
    [Inject] internal ICubeFactory CubeFactory { private get; set; }
    [Inject] internal CubeInventory CubeTypeLookup { private get; set; }
    [Inject] internal CubeCatalog CubeCosts { private get; set; }
    [Inject] internal IGameObjectFactory GameObjects { private get; set; }
    [Inject] internal GuiScreenManager ShortCutController { private get; set; }
    [Inject] internal CommandFactory2 Tasks { private get; set; }
    [Inject] internal RobotValidationController GameFlowController { private get; set; }
    [Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }

    private bool isMachineMakerCreated;

    /// <summary>
    /// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
    /// subscription.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCubeListener(Action<uint> action)
    {
        onMachineFinallyPased += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCubeListener(Action<uint> action)
    {
        onMachineFinallyPased -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPositionListener(Action<Vector3, Vector3> action)
    {
        onMachineValidated += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePositionListener(Action<Vector3, Vector3> action)
    {
        onMachineValidated -= action;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        ColorPaletteRequest2 request = ServiceRequests.Create<ColorPaletteRequest2>();
        // The second callback only stores the behaviour; it is reported later in
        // OnFrameworkInitialized instead of here.
        request.SetAnswer(new ServiceAnswer<ColorPaletteData>(SetCachedPaletteData, behaviour => serviceBehaviour = behaviour));
        request.Execute();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // A behaviour stored by the palette request is logged and shown in an error window, then
        // cleared so it is reported only once.
        if (serviceBehaviour != null)
        {
            if (serviceBehaviour.exceptionThrown != null)
            {
                Debug.LogException(serviceBehaviour.exceptionThrown);
            }
            else
            {
                // Used when the stored behaviour carries no exception, so something is still
                // logged.
                Debug.LogException(new Exception(ResourceStrings.Lookup(-700057771)));
            }

            ErrorWindow.ShowStandardErrorWindow(serviceBehaviour);
            serviceBehaviour = null;
        }

        // Readiness is reset to false on every initialization, whether or not the palette request
        // failed.
        SetReady(false);
    }

    private void SetReady(bool ready)
    {
        isMachineMakerCreated = ready;
    }

    public bool IsReady()
    {
        return isMachineMakerCreated;
    }

    public void StartLoadingMachine(MachineModel model, Action onComplete, uint gameVersion)
    {
        // Mutates the model before the task starts, so DoSetup receives the already trimmed cube
        // list.
        ValidateMachine(model);
        TaskRunner.Instance.Run(DoSetup(model.GetCubes(), Machines, onComplete, gameVersion), true);
    }

    private void ValidateMachine(MachineModel machine)
    {
        // Per cube id, how many cubes have already been marked for removal in this pass.
        Dictionary<uint, uint> originalCubeAmounts = new Dictionary<uint, uint>();
        uint cubeID;
        List<OrientationCodec> cubesToRemove = new List<OrientationCodec>();

        // Walks from the last cube to the first, so the highest-index cubes of a type are the ones
        // dropped. Removal is deferred to the second loop so the list is not changed while being
        // indexed.
        for (int i = machine.GetCubes().GetCubeCount() - 1; i >= 0; i--)
        {
            OrientationCodec cubeData = machine.GetCubes()[i];
            cubeID = cubeData.SessionId;

            uint cubeCount = CubeTypeLookup.GetDeficit((CubeTypeID) cubeID);

            if (cubeCount > 0)
            {
                if (!originalCubeAmounts.ContainsKey(cubeID))
                {
                    originalCubeAmounts[cubeID] = 0;
                }

                // Caps removals per id at the reported deficit. Example: with a deficit of 2 and
                // five cubes of that id, the two with the highest indexes are marked and the other
                // three are kept.
                if (cubeCount > originalCubeAmounts[cubeID])
                {
                    originalCubeAmounts[cubeID]++;
                    cubesToRemove.Add(cubeData);
                }
            }
        }

        for (int i = 0; i < cubesToRemove.Count; i++)
        {
            OrientationCodec cubeData = cubesToRemove[i];
            
            machine.GetCubes().RemoveCube(cubeData);
            // Each removed cube also takes one from the inventory count for its id.
            CubeTypeLookup.RemoveCubes((CubeTypeID) cubeData.SessionId, 1);
        }

        // The window's callback saves the trimmed robot through SaveRobotAfterRevert.
        if (cubesToRemove.Count > 0)
        {
            // Alert the player, so they know some of their original cubes will be lost
            ErrorWindow.ShowErrorWindow(new GenericErrorData(
                StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071758)),
                StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071767)), 
                StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)),
                SaveRobotAfterRevert), null, true);
        }
    }

    private void ShowLoadingScreen()
    {
        // Guards against building a second screen and against overwriting the saved shortcut mode
        // with NoKeyboardInputAllowed.
        if (factoryBuilder == null)
        {
            shortCutMode = ShortCutController.GetShortCutMode();
            ShortCutController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);

            factoryBuilder = GameObjects.Build(ResourceStrings.Lookup(-700104509));
            factoryBuilder.name = ResourceStrings.Lookup(-700071798);
            factoryBuilder.SetActive(true);

            var loadingScreen = factoryBuilder.GetComponent<GenericLoadingScreen>();

            loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700071704));
        }
    }

    private void LoadingEnded()
    {
        if (factoryBuilder != null)
        {
            GameObject.Destroy(factoryBuilder);
            // Restores the mode saved by ShowLoadingScreen.
            ShortCutController.SetShortCutMode(shortCutMode);
        }
    }

    private void SetCachedPaletteData(ColorPaletteData data)
    {
        this.cachedPaletteData = data;
    }

    private void SaveRobotAfterRevert()
    {
        GameFlowController.SaveRobotAndNotify(null);
    }
}
