/// <summary>
/// Read-write server time value held by a client.
/// </summary>
public interface IServerTimeClient
{
	float time { get; set; }
}
