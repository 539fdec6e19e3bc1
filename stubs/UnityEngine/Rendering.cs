// Stand-in for Unity's screen, input, camera, rendering, animation and audio (no Unity here): nothing is drawn or
// heard; each component remembers what it was asked (sprite, colour, the clip playing, how many sounds).

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    // Set by the host (Host.Drag, Host.Tap).
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get; internal set; }
    }

    public sealed class Camera : Behaviour
    {
        static Camera s_Main;

        // Scenes are not written: the first call makes a "Main Camera" at (0, 0, -10) (again after Host.Reset).
        public static Camera main
        {
            get
            {
                if (s_Main == null)
                {
                    GameObject go = new GameObject("Main Camera");
                    go.transform.position = new Vector3(0, 0, -10);
                    s_Main = go.AddComponent<Camera>();
                }
                return s_Main;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
    }

    public sealed class Shader : Object
    {
        Shader() { }
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader.name; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // Play/Stop are remembered: a clip (by name; "" for the default one) plays until it is stopped.
    public sealed class Animation : Behaviour
    {
        string _playing;

        public bool isPlaying => _playing != null;
        public bool Play() => Play("");
        public bool Play(string animation) { _playing = animation; return true; }
        public void Stop(string name) { if (_playing == name) _playing = null; }
    }

    public sealed class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
    }

    // Plays nothing.
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
