// Stand-in for Unity: sound without output. AudioSource records what it played; AudioMixer keeps its exposed values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        // The last clip played (Play or PlayOneShot).
        public AudioClip LastPlayed { get; private set; }
        public void Play() => LastPlayed = clip;
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => LastPlayed = clip;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // The exposed parameters set so far; one never set reads 0 dB.
        readonly Dictionary<string, float> Values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { Values.TryGetValue(name, out value); return true; }
    }
}
