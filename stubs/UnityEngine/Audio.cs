// Stand-in of the Unity engine (host): audio — AudioSource (each Play/PlayOneShot printed as "sound: <clip>"), AudioMixer, AudioMixerGroup.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// Plays nothing; what would be heard is printed through Host.Print as "sound: <clip name>".
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// Plays clip (printed), unless the source is disabled or its object inactive, as in Unity.
        public void Play()
        {
            if (!isActiveAndEnabled || Object.IsNull(clip)) return;
            Host.Print("sound: " + clip.name);
        }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled || Object.IsNull(clip)) return;
            Host.Print("sound: " + clip.name);
        }
    }
}

namespace UnityEngine.Audio
{
    /// A mixer (an asset in Unity; the host makes one with new AudioMixer()) keeping its exposed parameters.
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixer() { name = "AudioMixer"; }
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    /// A group of a mixer (the host makes one with new AudioMixerGroup(mixer)).
    public sealed class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer) { audioMixer = mixer; name = "Master"; }
        public AudioMixer audioMixer { get; }
    }
}
