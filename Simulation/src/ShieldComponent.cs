using System;

/// <summary>
/// Shield with a read-only isEnemy flag and a call that turns the shield on or off.
/// </summary>
internal interface ShieldComponent
{
    global::System.Boolean isEnemy { get; }

    void EnableShield(global::System.Boolean p0);
}
