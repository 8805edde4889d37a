// Stand-in for the Unity engine, not Unity itself: sprites and sound keep their state only, since
// there is no screen or sound device to show or play them.
namespace UnityEngine
{
    /// <summary>A blank placeholder picture.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Debug
    {
        /// <summary>Nothing to draw on.</summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color)
        {
        }
    }
}
