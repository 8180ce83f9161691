/*
 * On start, finds the first UILabel on this object or its children and the root object of this
 * transform, then runs the injected animator's coroutine on both.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class RobotNameWriter : MonoBehaviour
{
    private IUiLabelAnimator _presenter;

    /// <summary>
    /// Start uses this directly, so it must be injected before Start runs.
    /// </summary>
    [Inject] internal IUiLabelAnimator presenter { private get { return _presenter; } set { _presenter = value; } }

    private void Start()    
    {
        var label = GetComponentInChildren<UILabel>();
        var rootGo = GameObjectUtils.GetRootObject(transform);
        StartCoroutine(this.presenter.AnimateLabel(rootGo, label));
    }
}
