using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    [Fact]
    public void SoundsPlayByNameAndStop()
    {
        PlayerLoop.NewScene();
        SoundManager sounds = new GameObject("Sound").AddComponent<SoundManager>();
        sounds.musicSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.MusicSounds = new[] { "Walking", "Clap" }
            .Select(n => new Sound { Name = n, Clip = AudioClip.Create(n, 100, 1, 100, false) }).ToArray();
        Assert.False(sounds.isVFXPlaying("Clap"));

        sounds.PlayMusic("Clap");
        Assert.Same(sounds.MusicSounds[1].Clip, sounds.musicSource.clip);
        Assert.True(sounds.isVFXPlaying("clap"));
        Assert.False(sounds.isVFXPlaying("Walking"));

        sounds.PlayMusic("Boo");
        Assert.Equal("[0.0] Warning: Sound: Boo not found!", PlayerLoop.Lines[^1]);
        Assert.True(sounds.isVFXPlaying("Clap"));

        sounds.StopMusic();
        Assert.False(sounds.isVFXPlaying("Clap"));
    }
}
