/*
 * Checks the game's passing effects: the floating score text, the audio player's one-shots and
 * loops, the menu's sound player, confetti during a pause and the webcam view. Captured console
 * lines beginning "sound:", "warning:" and "webcam:" serve as the record of what played.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Game
{
    // The game level's audio player, with a round under way: time runs and the city noise loops.
    static VRAudioPlayer Audio()
    {
        Load("Checkpoints");
        Run("frames 1", "call Select Load");
        return Get<VRAudioPlayer>("Audio");
    }

    [Fact]
    public void ScoreTextDriftsFadesAndIsDestroyed()
    {
        Load("Checkpoints");
        Run("frames 1", "call Select Load");
        float height = Get<UILabel>("ScoreText").transform.position.y;
        // After 25 frames the score text has risen and faded to half alpha; 30 frames later it is
        // gone.
        Assert.Contains("ScoreText: Good luck! (alpha 0.50)", Output("frames 25", "show"));
        Assert.True(Get<UILabel>("ScoreText").transform.position.y > height);
        Run("frames 30");
        Assert.False(Active("ScoreText"));
    }

    [Fact]
    public void AudioPlayerPlaysLoadedClipsAndLoopsAndOnlyWarnsOtherwise()
    {
        var audio = Audio();
        var output = Output(() =>
        {
            Player.Run("call Audio PlaySound PickUp");
            audio.PlaySound(AudioClip.Create("Unknown", 100, 1, 100, false));
            audio.PlaySound(null);
            // An unnamed loop played while CityNoise loops prints nothing and leaves CityNoise as
            // the clip; only the named horn loop starts.
            audio.PlayLoopSound(Clip("Deny"));
            audio.PlayLoopSound(Clip("Success"), 0, "horn");
        });
        Assert.Equal("sound: PickUp\nwarning: Can't find audioclip with name : Unknown\nwarning: Audioclip not attached to script\n"
            + "sound: Success (loop)\n", output);
        Assert.Equal("CityNoise", audio.loopSoundSource.clip.name);
        var horn = GameObject.Find("LoopSoundObject_horn").GetComponent<AudioSource>();
        // SetLoopVolume reaches named loops as well as the main one, so the horn also drops to
        // 0.5.
        audio.SetLoopVolume(0.5f);
        audio.SetLoopPitch(2);
        Assert.Equal(0.5f, horn.volume);
        Assert.Equal(0.5f, audio.loopSoundSource.volume);
        Assert.Equal(2, audio.loopSoundSource.pitch);
        audio.PlayLoopSound(Clip("Deny"), 0, "horn");
        // Stopping the named loop removes its object within a frame; stopping the unnamed one only
        // stops its source.
        audio.StopLoopSound("horn");
        audio.StopLoopSound();
        Run("frames 1");
        Assert.False(Active("LoopSoundObject_horn") || audio.loopSoundSource.isPlaying);
        // Started with a delay of 1, the loop is still silent after 45 frames and plays Deny by
        // 55.
        audio.PlayLoopSound(Clip("Deny"), 1);
        Run("frames 45");
        Assert.False(audio.loopSoundSource.isPlaying);
        Run("frames 10");
        Assert.Equal("Deny", audio.loopSoundSource.clip.name);
        audio.MuteSounds(true);
        Assert.Empty(Output("call Audio PlaySound PickUp"));
    }

    [Fact]
    public void StopLoopSoundCancelsADelayedLoop()
    {
        var audio = Audio();
        audio.PlayLoopSound(Clip("Deny"), 1);
        // Stopping before the delay runs out cancels the pending loop, so it never starts, even 60
        // frames later.
        audio.StopLoopSound();
        Run("frames 60");
        Assert.False(audio.loopSoundSource.isPlaying);
    }

    [Fact]
    public void SoundPlayerGivesEachOneShotAnObjectForTheClipLength()
    {
        Load("Menu");
        Assert.StartsWith("sound: Success\n", Output("call Sounds PlaySound Success"));
        // The one-shot's object lasts as long as the clip: present after 23 frames, gone by 25.
        Run("frames 23");
        Assert.True(Active("OneShotObject_Success"));
        Run("frames 2");
        Assert.False(Active("OneShotObject_Success"));
    }

    [Fact]
    public void ParticlesAdvanceByRealTimeOnlyWhilePaused()
    {
        Play("Checkpoints");
        // The last checkpoint ends the round and pauses time, yet the nine frames move confetti to
        // 0.20 s by real time; once timeScale is 1 again, ten frames add only 0.02 s.
        Run("trigger Checkpoint1 Car", "trigger Checkpoint2 Car", "trigger Checkpoint3 Car", "frames 9");
        Assert.Contains("Confetti: particles at 0.20 s", Output("show"));
        Time.timeScale = 1;
        Assert.Contains("Confetti: particles at 0.22 s", Output("frames 10", "show"));
    }

    [Fact]
    public void WebCamShowsOnTheTextureAndSwitchesBetweenBackAndFront()
    {
        // Devices are named before loading, so the menu finds a back and a front camera; the front
        // one is shown flipped.
        EngineHost.WebCams("Back", "Front");
        Load("Menu");
        Assert.Contains("CameraView: camera Back playing\n", Output("frames 1", "show"));
        Assert.Contains("CameraView: camera Front playing, flipped\n", Output("call CameraView SwitchModeCamera", "show"));
        Assert.Contains("CameraView: camera Back playing\n", Output("call CameraView SwitchModeCamera", "show"));
        Assert.Contains("CameraView: camera Back stopped\n", Output("call CameraView StopWebCam", "show"));
        Assert.Contains("CameraView: camera Back playing\n", Output("call CameraView StartWebCam", "show"));
        Assert.Equal("webcam: Back stopped\n", Output("call Menu Play"));
        // disableOnStart, set before the level wakes, leaves the camera stopped until StartWebCam.
        Load("Menu", () => Get<WebCamHandler>("CameraView").disableOnStart = true);
        Assert.Contains("CameraView: camera Back stopped\n", Output("frames 1", "show"));
        Assert.Contains("CameraView: camera Back playing\n", Output("call CameraView StartWebCam", "show"));
    }
}
