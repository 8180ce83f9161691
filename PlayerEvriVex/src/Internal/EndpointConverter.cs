namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Turns a room endpoint of a join reply into the public ServerEndpoint.
	/// </summary>
	internal static class EndpointConverter
	{
		public static ServerEndpoint Convert(Channel.RoomEndpoint endpoint)
		{
			return new ServerEndpoint(endpoint.Address, endpoint.Port);
		}
	}
}
