namespace Simulation
{
	/// <summary>
	/// Audio event names of the nano beam, for healing and for disrupting.
	/// </summary>
	public interface INanoBeamAudioComponent
	{
		string laserStartAudio { get; }
		string laserLoopAudio { get; }
		string laserEndAudio { get; }
		string disruptorStartAudio { get; }
		string disruptorLoopAudio { get; }
		string disruptorEndAudio { get; }
		string hitGroundAudio { get; }
	}
}
