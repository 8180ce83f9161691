/// <summary>
/// Single on and off switch through SetActive.
/// </summary>
internal interface MenuStateManager
{
    void SetActive(bool p0);
}
