/// <summary>
/// A Svelto component whose one added member stops its audio.
/// </summary>
internal interface IAudioPlayer : Svelto.ES.Legacy.IComponent
{
	void StopAudio();
}
