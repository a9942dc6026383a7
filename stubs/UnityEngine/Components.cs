// Stand-in for the Unity engine (UnityEngine): sprites, text meshes, animators, audio and particles.
// Nothing is drawn or heard; the components keep what the game sets on them.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// Records what it was asked to play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public AudioClip lastPlayed;

        public void Play() { lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastPlayed = oneShot; }
        public void PlayDelayed(float delay) { lastPlayed = clip; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public MainModule main { get { return new MainModule { system = this }; } }

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxGradient startColor { get { return new MinMaxGradient { color = system.startColor }; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.Events
{
    using System.Collections.Generic;

    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// GameManager imports this namespace and calls nothing in it.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// GameManager imports this namespace and calls nothing in it.
    /// </summary>
    public static class Analytics
    {
    }
}
