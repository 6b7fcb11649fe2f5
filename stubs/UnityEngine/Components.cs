// Stand-ins for Unity's assets and plain components: Sprite, AudioClip, Material, TextAsset,
// renderers, AudioSource (state only), CanvasGroup and Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object { }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            isPaused = true;
        }

        public void UnPause()
        {
            if (!isPaused) return;
            isPlaying = true;
            isPaused = false;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>
    /// Records the triggers it is set. Clips are not played: as a clip's animation events would, the
    /// events the host registered for a trigger are sent to the object's scripts a frame later, or after
    /// their delay in real time.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class Event
        {
            public string trigger;
            public string method;
            public float delay;
        }

        public List<Event> events = new List<Event>();
        public List<string> triggers = new List<string>();

        public void AddEvent(string trigger, string method, float delay = 0f)
        {
            events.Add(new Event { trigger = trigger, method = method, delay = delay });
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (Event e in events)
            {
                if (e.trigger == name) Host.AddAnimationEvent(gameObject, e.method, Math.Max(e.delay, 1e-4f));
            }
        }
    }
}
