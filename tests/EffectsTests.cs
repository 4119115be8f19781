using UnityEngine;
using Xunit;

public class EffectsTests : Game
{
    static T Level<T>(params System.Type[] others) where T : Component
    {
        T found = null;
        Build(() =>
        {
            var g = new GameObject("Thing");
            foreach (var type in others)
                g.AddComponent(type);
            found = g.AddComponent<T>();
        });
        return found;
    }

    static VRAudioPlayer Audio()
    {
        var audio = Level<VRAudioPlayer>();
        audio.loopSoundSource = audio.gameObject.AddComponent<AudioSource>();
        audio.sources = new[] { audio.oneShotSoundsSource = audio.GetComponent<AudioSource>(), audio.loopSoundSource };
        return audio;
    }

    [Fact]
    public void ScoreTextDriftsFadesAndIsDestroyed()
    {
        var text = Level<ScoreTextScript>(typeof(UILabel));
        Run("frames 26");
        Assert.InRange(text.GetComponent<UILabel>().alpha, 0.4f, 0.6f);
        Assert.True(text.transform.position.y > 0);
        Run("frames 30");
        Assert.False(text);
    }

    [Fact]
    public void AudioPlayerPlaysLoadedClipsAndLoopsAndOnlyWarnsOtherwise()
    {
        var audio = Audio();
        var output = Output(() =>
        {
            audio.PlaySound(Clip("PickUp"));
            audio.PlaySound(AudioClip.Create("Unknown", 100, 1, 100, false));
            audio.PlaySound(null);
            audio.PlayLoopSound(Clip("CityNoise"));
            audio.PlayLoopSound(Clip("Deny"));
            audio.PlayLoopSound(Clip("Success"), 0, "horn");
        });
        Assert.Equal("sound: PickUp\nwarning: Can't find audioclip with name : Unknown\nwarning: Audioclip not attached to script\n"
            + "sound: CityNoise (loop)\nsound: Success (loop)\n", output);
        var horn = GameObject.Find("LoopSoundObject_horn").GetComponent<AudioSource>();
        audio.SetLoopVolume(0.5f);
        audio.SetLoopPitch(2);
        Assert.Equal(0.5f, horn.volume);
        Assert.Equal(0.5f, audio.loopSoundSource.volume);
        Assert.Equal(2, audio.loopSoundSource.pitch);
        audio.StopLoopSound("horn");
        audio.StopLoopSound();
        Run("frames 1");
        Assert.False(Active("LoopSoundObject_horn") || audio.loopSoundSource.isPlaying);
        audio.PlayLoopSound(Clip("Deny"), 1);
        Run("frames 45");
        Assert.False(audio.loopSoundSource.isPlaying);
        Run("frames 10");
        Assert.Equal("Deny", audio.loopSoundSource.clip.name);
        audio.MuteSounds(true);
        Assert.Empty(Output(() => audio.PlaySound(Clip("PickUp"))));
    }

    [Fact]
    public void StopLoopSoundCancelsADelayedLoop()
    {
        var audio = Audio();
        audio.PlayLoopSound(Clip("Deny"), 1);
        audio.StopLoopSound();
        Run("frames 60");
        Assert.False(audio.loopSoundSource.isPlaying);
    }

    [Fact]
    public void SoundPlayerGivesEachOneShotAnObjectForTheClipLength()
    {
        var sound = Level<SoundPlayer>();
        Assert.Equal("sound: Success\n", Output(() => sound.PlaySound(Clip("Success"))));
        Run("frames 24");
        Assert.True(Active("OneShotObject_Success"));
        Run("frames 2");
        Assert.False(Active("OneShotObject_Success"));
    }

    [Fact]
    public void ParticlesAdvanceByRealTimeOnlyWhilePaused()
    {
        var particles = Level<ParticleNoTimeScale>(typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        var system = particles.GetComponent<ParticleSystem>();
        Run("frames 10");
        Assert.Equal(0, system.time);
        Time.timeScale = 0;
        Run("frames 10");
        Assert.Equal(0.2f, system.time, 4);
    }

    [Fact]
    public void WebCamShowsOnTheTextureAndSwitchesBetweenBackAndFront()
    {
        EngineHost.WebCams("Back", "Front");
        var handler = Level<WebCamHandler>(typeof(UITexture));
        var texture = handler.GetComponent<UITexture>();
        Run("frames 1");
        var cam = Assert.IsType<WebCamTexture>(texture.mainTexture);
        Assert.Same(cam, texture.material.mainTexture);
        Assert.True(cam.isPlaying);
        handler.SwitchModeCamera();
        Assert.Equal(("Front", UIBasicSprite.Flip.Horizontally, true), (cam.deviceName, texture.flip, cam.isPlaying));
        handler.SwitchModeCamera();
        Assert.Equal(("Back", UIBasicSprite.Flip.Nothing), (cam.deviceName, texture.flip));
        handler.StopWebCam();
        Assert.False(cam.isPlaying);
        handler.StartWebCam();
        Assert.True(cam.isPlaying);
    }
}
