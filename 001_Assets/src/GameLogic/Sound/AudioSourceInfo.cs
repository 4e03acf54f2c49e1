/*
 * Ties one playing sound to its AudioSource, clip, transform and volume factors. The constructor
 * sets looping and the clip and starts playback at once; RefreshVolume must be called again
 * whenever the global sound volume or CurrentVolume changes.
 */
using UnityEngine;

namespace GameLogic
{
    // ReSharper disable once InconsistentNaming
    public class AudioSourceInfo
    {
        public float CurrentVolume;
        public SoundInfo SoundInfo;
        public AudioSource AudioSource;
        public AudioClip AudioClip;
        public Transform Transform;

        public AudioSourceInfo(float currentVolume, SoundInfo soundInfo, AudioSource audioSource, AudioClip audioClip, Transform transform)
        {
            CurrentVolume = currentVolume;
            SoundInfo = soundInfo;
            AudioSource = audioSource;
            AudioClip = audioClip;
            Transform = transform;

            AudioSource.loop = soundInfo.Loop;
            AudioSource.clip = audioClip;
            AudioSource.Play();
        }

        public void Destroy()
        {
            // Destroys the source's whole GameObject, not only the component.
            RenderHelper.DestroyGameObject(AudioSource.gameObject);
        }

        public void RefreshVolume(float soundVolume)
        {
            // Three factors multiply: global 0.5 times the sound's own 0.8 times a current volume
            // of 1 gives 0.4.
            AudioSource.volume = soundVolume * SoundInfo.SelfVolume * CurrentVolume;
        }
    }
}
