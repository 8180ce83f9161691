/*
 * Stores one time value. The public Time property and the explicit interface property read and
 * write the same field.
 */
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

	float IServerTimeClient.time
	{
		get { return this.Time; }
		set { this.Time = value; }
	}

	private float time;
}
