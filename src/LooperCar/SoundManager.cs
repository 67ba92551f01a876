/*
 * Holds the music and sound-effect switches and plays BackgroundMusic on MusicSource. Turning
 * music off stops the source at once, and PlayMusic does nothing while music is off; turning it
 * back on does not restart it.
 */
using RalraLia;
using UnityEngine;

namespace LooperCar
{
    /// <summary>
    /// Background music and the sound switches.
    /// </summary>
    public class SoundManager : ManualSingletonMono<SoundManager>
    {
        public enum SOUND_MUSIC
        {
            BACKGROUND
        }

        public AudioSource MusicSource;
        public AudioClip BackgroundMusic;

        public bool MusicState { get; private set; } = true;
        public bool SFXState { get; private set; } = true;

        public void SetMusicState(bool state)
        {
            MusicState = state;
            if (!state)
                MusicSource.Stop();
        }

        public void SetSFXState(bool state)
        {
            SFXState = state;
        }

        public void PlayMusic(SOUND_MUSIC music)
        {
            if (!MusicState)
                return;
            MusicSource.clip = BackgroundMusic;
            MusicSource.Play();
        }
    }
}
