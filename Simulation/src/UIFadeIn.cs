using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.Common;
using Svelto.ES;

/// <summary>
/// On world switching, Execute deactivates every direct child of this object, whatever runOnStart
/// is. FadeIn, Priority and Duration always report false, 0 and 0.
/// </summary>
public sealed class UIFadeIn : MonoBehaviour, IRunOnWorldSwitching, Svelto.ES.Legacy.IComponent
{
	Transform T;

    public UIFadeIn()
    {
	}

    public bool FadeIn
    {
        get
        {
            return false;
        }
    }

    public int Priority
    {
        get
        {
            return 0;
        }
    }

    public float Duration
    {
        get
        {
            return 0f;
        }
    }

    void Awake()
    {
        // The transform is cached here so Execute can walk its children without looking it up
        // again.
        T = transform;
    }

    public void Execute(bool runOnStart)
    {
        for (int i = 0; i < T.childCount; ++i)
        {
            T.GetChild(i).gameObject.SetActive(false);
        }
    }
}
