/*
 * On every cursor mode switch, walks all MonoBehaviours on this object and its children, including
 * inactive ones, and tells IHandleGUIDisabler components about the change. Components are enabled
 * only in Lock mode.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class DisableOnGUIOpen : MonoBehaviour
{
    [Inject] public ICursorMode cursorMode { private get; set; }

    void Start( )
    {
        cursorMode.OnSwitch += OnCursorModeChanged;
    }

    void OnDestroy( )
    {
        // The guard covers the case where this object is destroyed before injection has set
        // cursorMode.
        if (cursorMode != null)
        {
            cursorMode.OnSwitch -= OnCursorModeChanged;
        }
    }

    void OnCursorModeChanged(Mode mode)
	{
        var components = GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var component in components)
        {
            if (component is IHandleGUIDisabler)
            {
                var disabler = component as IHandleGUIDisabler;
                if (mode == Mode.Lock)
                {
                    disabler.OnGUIEnable();
                }
                else
                {
                    disabler.OnGUIDisable();
                }
            }

            // The tag belongs to the GameObject, so it exempts every component on that object,
            // including this one.
            if (component.tag != "KeepOnGUIDisable")
            {
                component.enabled = (mode == Mode.Lock);
            }
        }
	}
}
