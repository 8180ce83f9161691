// Stand-in for the NGUI widget library: the base of widgets and panels, something with an alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
