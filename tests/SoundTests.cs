/*
 * Checks that the sound and music switches persist across runs and gate playback. In game runs,
 * playback is read from output lines starting with "sound:". When AudioManager is called directly,
 * it is read from AudioSource.PlayedLog. ToSettings is the menu route plus the settings button.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static JObject NoGift => new JObject {["LastDay"] = DateTime.Today.ToEpoch()};

    static readonly string[] ToSettings = GameRun.ToMenu.Concat(new[] {"click BtnSettings", "wait 1"}).ToArray();

    [Fact]
    public void SoundSwitchedOffInSettingsStaysOffAfterARestartWhileMusicPlays()
    {
        using var run = new GameRun();
        run.Save(NoGift);
        run.Play(ToSettings.Concat(new[] {"click BtnSound", "wait 1"}).ToArray());

        // The second run draws an edge, which would make a sound if sound were on; only the
        // Background music line may appear.
        var output = run.Play(new[] {"wait 8", "drag 346 746 733 746"}.Concat(ToSettings).Append("show").ToArray());

        Assert.Equal("sound: Background", Assert.Single(output.Split('\n'), x => x.StartsWith("sound:")));
        Assert.Contains("label: TxtSoundOff = Sound: off", GameRun.LastShow(output));
        Assert.Contains("label: TxtMusicOn = Music: on", GameRun.LastShow(output));
    }

    [Fact]
    public void SavedMusicOffIsReadBackAndMusicStartsWhenSwitchedOn()
    {
        using var run = new GameRun();
        run.Save(new JObject {["LastDay"] = DateTime.Today.ToEpoch(), ["MusicEnable"] = 0});
        var output = run.Play(ToSettings.Concat(new[] {"show", "click BtnMusic", "wait 1"}).ToArray());

        // The output is split at the BtnMusic click: no Background before it, Background after it,
        // and MusicEnable saved as 1.
        Assert.DoesNotContain("Background", output.Substring(0, output.IndexOf("> click BtnMusic", StringComparison.Ordinal)));
        Assert.Contains("label: TxtMusicOff = Music: off", GameRun.LastShow(output));
        Assert.Contains("sound: Background", output.Substring(output.IndexOf("> click BtnMusic", StringComparison.Ordinal)));
        Assert.Equal(1, (int) run.Prefs["MusicEnable"]);
    }

    [Fact]
    public void SwitchedOffSoundAndMusicPlayNothing()
    {
        using var run = new GameRun();
        run.Save(NoGift);
        run.Play("wait 8");
        var audio = AudioManager.Instance;
        audio.SoundEnableProperty.Value = false;
        audio.MusicEnableProperty.Value = false;
        // The log length before the calls is the baseline, so only sounds played in this test are
        // counted.
        var heard = AudioSource.PlayedLog.Count;

        audio.Play(SoundEnum.ButtonClick);
        audio.Play(audio.SoundClips[(int) SoundEnum.GameWin]);
        audio.PlayMusic(MusicEnum.Boss);
        Assert.Equal(heard, AudioSource.PlayedLog.Count);

        // Turning music on is expected to start Boss, the track requested while music was off,
        // before the click sound played once sound is on.
        audio.MusicEnableProperty.Value = true;
        audio.SoundEnableProperty.Value = true;
        audio.Play(SoundEnum.ButtonClick);
        Assert.Equal(new[] {"Boss", "ButtonClick"}, AudioSource.PlayedLog.Skip(heard));
    }
}
