/// <summary>
/// Base of requests answered on the client alone, with no connection.
/// </summary>
internal abstract class ServiceRequestBase3
{
}
