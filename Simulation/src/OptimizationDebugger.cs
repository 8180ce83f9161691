/*
 * An empty component that adds no fields or behaviour of its own.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class OptimizationDebugger : MonoBehaviour
{
}
