/*
 * Sets the player's selected cube type to this component's cube when clicked, if the injected
 * inventory holds at least one of it. It then records an analytics event and bubbles the cube ID
 * up the transform hierarchy; otherwise it plays an error sound.
 */
using Fabric;
using JetBrains.Annotations;
using Svelto.SignalChain;
using UnityEngine;

public sealed class SetCurrentCubeTypeCommand : MonoBehaviour
{
    public CubeTypeID              cube;
    private ICubeHolder _cubeHolder;
    private CubeInventory _inventory;
    private BubbleSignal<IChainRoot> _bubbleSignal;

    private void Awake()
    {
        // Built in Awake so it exists before any click dispatches through it.
        _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
    }

    private void OnClick()
    {
        // Without an injected holder, a click does nothing.
        if (selectedCube != null)
        {
            if (inventory.GetCount(cube) > 0)
            {
                selectedCube.selectedCubeID = cube;
                AnalyticsTracker.TrackBuildFinish();
                
                _bubbleSignal.Dispatch<CubeTypeID>(cube);
            }
            else
            {
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
            }
        }
    }

    [Svelto.IoC.Inject]
    [UsedImplicitlyAttribute]
    internal ICubeHolder selectedCube
    {
        private get { return _cubeHolder; }
        set
        {
            _cubeHolder = value;
        }
    }


    [Svelto.IoC.Inject]
    [UsedImplicitlyAttribute]
    internal CubeInventory inventory
    {
        private get { return _inventory; }
        set
        {
            _inventory = value;
        }
    }
}
