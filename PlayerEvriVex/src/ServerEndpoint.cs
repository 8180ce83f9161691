namespace PlayerEvriVex
{
	/// <summary>
	/// Address and port of a room server.
	/// </summary>
	public class ServerEndpoint
	{
		public string Address;
		public int Port;

		public ServerEndpoint(string address, int port)
		{
			Address = address;
			Port = port;
		}
	}
}
