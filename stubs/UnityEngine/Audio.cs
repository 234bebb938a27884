// Stands in for the Unity engine: audio sources, clips and mixers. They hold their values and
// playing state; no sound is made.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
    }

    /// <summary>
    /// A sound asset; the host makes them with new AudioClip { name = ... }.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays a clip: isPlaying is true from Play until Stop or Pause. PlayOneShot does not change
    /// it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        public float minDistance = 1;
        public float maxDistance = 500;
        public AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset: exposed parameters are stored by name, and groups are looked up by name
    /// (made on first use).
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            List<AudioMixerGroup> found = groups.FindAll(g => g.name.Contains(subPath));
            if (found.Count == 0)
            {
                AudioMixerGroup group = new AudioMixerGroup { name = subPath };
                groups.Add(group);
                found.Add(group);
            }
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
