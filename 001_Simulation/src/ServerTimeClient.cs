using Svelto.IoC;

internal sealed class ServerTimeClient : IServerTimeClient
{
	public float Time
	{
		get
		{
			return this.time;
		}
		set
		{
			this.time = value;
		}
	}

	private float time;
}
