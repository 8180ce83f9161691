using System;

/// <summary>
/// Single switch that turns functionals on or off from a boolean.
/// </summary>
internal interface IFunctionalsToggle
{
    void SetFunctionalsEnabled(global::System.Boolean p0);
}
