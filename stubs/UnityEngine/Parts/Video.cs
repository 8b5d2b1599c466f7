// Stand-in for UnityEngine.Video's VideoPlayer: keeps its prepare and play state; nothing is decoded.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            if (texture == null) texture = new Texture { name = "VideoTexture" };
            isPrepared = true;
        }

        public void Play()
        {
            Prepare();
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }
}
