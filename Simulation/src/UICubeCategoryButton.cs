/*
 * On click, broadcasts the configured cube category, Chassis by default, through the chain under
 * listenerParent.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UICubeCategoryButton : MonoBehaviour
{
    public Transform listenerParent;
    public CubeCategory cubeCategory = CubeCategory.Chassis;

    public void OnClick()
    {
        new SignalChain(listenerParent).Broadcast(cubeCategory);
    }
}
