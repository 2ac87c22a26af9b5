// Host (engine's part): the KernelScene (loaded additively by SceneLoader): the kernel and its services.
using System;
using UnityEngine;
using static Host.Scenes.SceneBuilder;

namespace Host.Scenes
{
    internal static class KernelScene
    {
        public const string Name = "KernelScene";

        /// <summary>
        /// Each root object carries one service component, and Activate is called only after all of
        /// them and their fields are set.
        /// </summary>
        public static void Build()
        {
            Root("FenraroKernel").AddComponent<FenraroKernel>();

            var audioGo = Root("AudioManager");
            var audio = audioGo.AddComponent<AudioManager>();
            // The manager gets two child AudioSources, and only the music one loops.
            audio.SoundSource = Obj("SoundSource", audioGo.transform).AddComponent<AudioSource>();
            audio.MusicSource = Obj("MusicSource", audioGo.transform).AddComponent<AudioSource>();
            audio.MusicSource.loop = true;
            audio.SoundClips = Clips<SoundEnum>();
            audio.MusicClips = Clips<MusicEnum>();

            Root("AdsManager").AddComponent<AdsManager>();
            Root("RemoteSettingsHandler").AddComponent<RemoteSettingsHandler>();

            var config = Root("AppConfigurationManager").AddComponent<AppConfigurationManager>();
            config.PackageName = "com.studio.oneline";
            config.IOSAppID = "101010101";

            Activate();
        }

        /// <summary>A placeholder clip per enum value, at the index of its value (None gets none).</summary>
        static AudioClip[] Clips<T>() where T : struct, Enum
        {
            // max starts at 0 and the array gets max + 1 slots, so each value indexes its own
            // clip: enum values 0, 1 and 3 give four slots, with slot 2 left null.
            var max = 0;
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                max = Math.Max(max, Convert.ToInt32(value));
            }
            var clips = new AudioClip[max + 1];
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                // A value named None keeps a null slot, as does any gap between values.
                if (value.ToString() != "None")
                {
                    clips[Convert.ToInt32(value)] = AudioClip.Placeholder(value.ToString());
                }
            }
            return clips;
        }
    }
}
