/// <summary>
/// Empty button component with no fields and no behaviour.
/// </summary>
public sealed class EnterPlanetMultiplayerButton : UnityEngine.MonoBehaviour
{
    public EnterPlanetMultiplayerButton()
    {
    }
}
