// Stand-in for the Unity engine (not rebuilt): an audio device that plays nothing and records what would play
// (AudioSource.PlayedLog, stand-in only); written from how the game's scripts use AudioSource / AudioClip / AudioListener.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Stand-in only: a silent clip with a name and a length in seconds.</summary>
        public static AudioClip Placeholder(string name, float length = 1f)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in only: the clip name of every Play / PlayOneShot, in order.</summary>
        public static readonly List<string> PlayedLog = new List<string>();

        public AudioClip clip;
        public bool loop;
        bool _playing;
        double _startedAt;

        public bool isPlaying
        {
            get
            {
                if (!_playing)
                {
                    return false;
                }
                return loop || clip == null || Engine.Now - _startedAt < clip.length;
            }
        }

        public void Play()
        {
            _playing = true;
            _startedAt = Engine.Now;
            PlayedLog.Add(clip != null ? clip.name : "");
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayedLog.Add(clip != null ? clip.name : "");
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
