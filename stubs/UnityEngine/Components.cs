// Stand-in for the Unity engine (UnityEngine): small built-in components (Animator, AudioSource, colliders) and assets (AudioClip, TextAsset).
using System.Collections.Generic;

namespace UnityEngine
{
    // Records what the code asks of it; tests read Triggers and Bools.
    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => Triggers.Add(name);
        public void SetBool(string name, bool value) => Bools[name] = value;
        public bool GetBool(string name) => Bools.TryGetValue(name, out var v) && v;
    }

    public class AudioClip : Object
    {
    }

    // Records the clips it played.
    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip) => Played.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Played.Add(clip);
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text ?? "";
        }

        public string text => _text;
        public override string ToString() => _text;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }
}
