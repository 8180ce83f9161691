/// <summary>
/// Accepts NetworkRigidbodyState values through Receive.
/// </summary>
internal interface WorldRegistry
{
    void Receive(global::NetworkRigidbodyState p0);
}
