using ObvoTra.Kernel;
using UniRx;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music (kernel scene). SoundClips and MusicClips are indexed by the
/// SoundEnum / MusicEnum value. The sound and music switches are saved in PlayerPrefs; nothing plays
/// while its switch is off, and music starts or stops as its switch changes.
/// </summary>
public class AudioManager : FenraroComponent
{
    public const string SoundEnableKey = "SoundEnable";
    public const string MusicEnableKey = "MusicEnable";

    public static AudioManager Instance;

    public BoolReactiveProperty SoundEnableProperty = new BoolReactiveProperty(true);
    public BoolReactiveProperty MusicEnableProperty = new BoolReactiveProperty(true);

    public AudioSource SoundSource;
    public AudioSource MusicSource;

    public AudioClip[] SoundClips;
    public AudioClip[] MusicClips;

    /// <summary>
    /// The music played from the start, and again when music is switched back on.
    /// </summary>
    public MusicEnum CurrentMusic = MusicEnum.Background;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    protected override void Register()
    {
        base.Register();
        SoundEnableProperty.Value = PlayerPrefs.GetInt(SoundEnableKey, 1) == 1;
        MusicEnableProperty.Value = PlayerPrefs.GetInt(MusicEnableKey, 1) == 1;

        SoundEnableProperty.Subscribe(enable =>
        {
            PlayerPrefs.SetInt(SoundEnableKey, enable ? 1 : 0);
            if (!enable && SoundSource != null)
            {
                SoundSource.Stop();
            }
        });

        MusicEnableProperty.Subscribe(enable =>
        {
            PlayerPrefs.SetInt(MusicEnableKey, enable ? 1 : 0);
            if (enable)
            {
                PlayMusic(CurrentMusic);
            }
            else if (MusicSource != null)
            {
                MusicSource.Stop();
            }
        });
    }

    public void Play(SoundEnum sound)
    {
        if (sound == SoundEnum.None)
        {
            return;
        }

        Play(GetClip(SoundClips, (int) sound));
    }

    public void Play(AudioClip clip)
    {
        if (clip == null || !SoundEnableProperty.Value || SoundSource == null)
        {
            return;
        }

        SoundSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Makes this the current music and plays it on a loop when music is on; the same music already
    /// playing goes on undisturbed.
    /// </summary>
    public void PlayMusic(MusicEnum music)
    {
        CurrentMusic = music;
        if (!MusicEnableProperty.Value || MusicSource == null)
        {
            return;
        }

        var clip = GetClip(MusicClips, (int) music);
        if (clip == null)
        {
            return;
        }

        if (MusicSource.isPlaying && MusicSource.clip == clip)
        {
            return;
        }

        MusicSource.clip = clip;
        MusicSource.loop = true;
        MusicSource.Play();
    }

    private static AudioClip GetClip(AudioClip[] clips, int index)
    {
        if (clips == null || index < 0 || index >= clips.Length)
        {
            return null;
        }

        return clips[index];
    }
}
