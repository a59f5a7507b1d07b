/*
 * Checks AudioManager. One-shots go to the source of their audio type. Audio off mutes the
 * listener and holds back music and one-shots until audio is on again. Volumes reach the mixer in
 * decibels and survive Save and Load, and the manager works with no mixer at all.
 */
using Example;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void OneShotsUseTheirTypesSource()
    {
        Player.Boot();
        var audio = AudioManager.instance;
        AudioClip a = new AudioClip(), b = new AudioClip();
        audio.PlayOneShot(a);
        audio.PlayOneShot(b, 1, AudioManager.AudioType.Voice);
        audio.PlayRandomOneShot(new[] { b });
        // Effects is the default type, so a and the random pick b both land on the effects source.
        Assert.Equal(new[] { a, b }, audio.fxAudioSource.oneShots);
        Assert.Equal(new[] { b }, audio.voiceAudioSource.oneShots);
    }

    [Fact]
    public void AudioOffMutesAndPausesUntilOn()
    {
        Player.Boot();
        var audio = AudioManager.instance;
        audio.SetAudioActive(false);
        audio.masterVolume = 0.5f;
        audio.PlayMusic(new AudioClip(), 0.4f);
        audio.PlayOneShot(new AudioClip());
        audio.Save();
        // Resetting the listener to 1 before Load shows that Load itself brings back the off state
        // as volume 0.
        AudioListener.volume = 1;
        audio.Load();
        Assert.Equal((0, false, 0f), (audio.fxAudioSource.oneShots.Count, audio.musicAudioSource.isPlaying, AudioListener.volume));
        audio.SetAudioActive(true);
        // Turning audio on restores the master volume and the music volume set while it was off.
        Assert.Equal((true, 0.5f, 0.4f), (audio.musicAudioSource.isPlaying, AudioListener.volume, audio.musicAudioSource.volume));
    }

    [Fact]
    public void VolumesGoToTheMixerInDbAndAreSaved()
    {
        Player.Boot();
        var audio = AudioManager.instance;
        float Db(string group) { float db; audio.masterMixer.GetFloat(group, out db); return db; }
        audio.masterVolume = 0.3f;
        audio.fxVolume = 0.5f;
        audio.musicVolume = 2;
        audio.voiceVolume = -1;
        // The values fit a linear map of 0..1 onto -80..0 dB, with values outside that range
        // clamped: 0.5 gives -40, 2 gives 0 and -1 gives -80. Master volume goes to
        // AudioListener.volume instead.
        Assert.Equal(new[] { -40f, 0f, -80f, 0.3f }, new[] { Db("FX"), Db("Music"), Db("Voice"), AudioListener.volume });
        audio.Save();
        audio.fxVolume = 1;
        AudioListener.volume = 1;
        audio.Load();
        Assert.Equal((0.5f, -40f, 0.3f), (audio.fxVolume, Db("FX"), AudioListener.volume));
    }

    [Fact]
    public void WorksWithoutAMixer()
    {
        Engine.Reset();
        // A bare AudioManager, with no scene or mixer, must still play one-shots.
        var audio = new GameObject().AddComponent<AudioManager>();
        audio.PlayOneShot(new AudioClip());
        Assert.Single(audio.fxAudioSource.oneShots);
    }
}
