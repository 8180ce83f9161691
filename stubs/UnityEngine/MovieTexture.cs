// Stand-in for the Unity engine: MovieTexture, plays nothing and holds its playing state.
namespace UnityEngine
{
    public sealed class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
