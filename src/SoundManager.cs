using System;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance;
    public Sound[] MusicSounds;
    public AudioSource musicSource;
    void Start()
    {
        // Unlike the other managers, the last SoundManager to start takes the instance.
        instance = this;

    }

    public void PlayMusic(string name)
    {
        // Find the music sound with the given name
        Sound sound = Array.Find(MusicSounds, s => s.Name == name);

        // If sound not found, log a warning and return

        if (sound == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }

        // Set the clip of the music source to the found sound clip
        musicSource.clip = sound.Clip;

        // Play the music
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();

    }
    public bool isVFXPlaying(string name)
    {
        // A missing clip counts as not playing, so its name is never read.
        return musicSource.isPlaying && musicSource.clip && (musicSource.clip.name.ToLower() == name.ToLower());
    }

}
[Serializable]
public class Sound
{
    public string Name;
    public AudioClip Clip;
}
