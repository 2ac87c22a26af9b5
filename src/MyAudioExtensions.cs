/// <summary>
/// Lets a SoundEnum value play itself through the AudioManager singleton.
/// </summary>
public static class MyAudioExtensions
{
	public static void Play(this SoundEnum sound)
	{
		AudioManager.Instance.Play(sound);
	}
}
