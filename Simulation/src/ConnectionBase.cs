/// <summary>
/// Holder of one service connection, made on first use by the subclass.
/// </summary>
internal abstract class ConnectionBase
{
    protected ConnectionProxy client;
}
