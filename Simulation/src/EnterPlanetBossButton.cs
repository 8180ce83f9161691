/// <summary>
/// Empty button component with no fields and no behaviour.
/// </summary>
public sealed class EnterPlanetBossButton : UnityEngine.MonoBehaviour
{
    public EnterPlanetBossButton()
    {
    }
}
