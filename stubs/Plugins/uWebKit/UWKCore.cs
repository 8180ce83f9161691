// Stand-in for uWebKit: the web engine's object, one per program, made with the first view.
using UnityEngine;

public class UWKCore : MonoBehaviour
{
}
