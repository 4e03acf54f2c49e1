/*
 * Plays music through two AudioSources taken from child objects named MusicSource1 and
 * MusicSource2, which must exist under the given game object. Each PlayMusic stops the active
 * source and switches to the other one before starting the new clip, so the two alternate.
 * OnUpdate and SetMusicVolume are passed on to both sources, so one that is stopping still gets
 * updates and volume changes.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    // ReSharper disable once InconsistentNaming
    public class MusicController
    {
        private const string MusicSource1Name = "MusicSource1";
        private const string MusicSource2Name = "MusicSource2";
        
        private readonly MusicSourceInfo MusicSourceInfo1;
        private readonly MusicSourceInfo MusicSourceInfo2;
        private MusicSourceInfo CurrentMusicSourceInfo;

        public MusicController(GameObject soundManagerGameObject)
        {
            MusicSourceInfo1 = new MusicSourceInfo(
                RenderHelper.GetChild(soundManagerGameObject, MusicSource1Name).GetComponent<AudioSource>());
            MusicSourceInfo2 = new MusicSourceInfo(
                RenderHelper.GetChild(soundManagerGameObject, MusicSource2Name).GetComponent<AudioSource>());
            // The first PlayMusic switches away from source 1, so the first clip plays on source
            // 2.
            CurrentMusicSourceInfo = MusicSourceInfo1;
        }

        public void SetListener(MusicSourceInfo.IListener listener)
        {
            MusicSourceInfo1.SetListener(listener);
            MusicSourceInfo2.SetListener(listener);
        }

        public void OnUpdate(float elapse)
        {
            MusicSourceInfo1.OnUpdate(elapse);
            MusicSourceInfo2.OnUpdate(elapse);
        }

        public void PlayMusic(AudioClip audioClip, float musicVolume)
        {
            CurrentMusicSourceInfo.Stop();

            // CurrentMusicSourceInfo is always one of the two sources; anything else throws.
            if (CurrentMusicSourceInfo == MusicSourceInfo1)
                CurrentMusicSourceInfo = MusicSourceInfo2;
            else if (CurrentMusicSourceInfo == MusicSourceInfo2)
                CurrentMusicSourceInfo = MusicSourceInfo1;
            else
                throw new ImpossibleHappenException();

            // A null clip only stops the music: the switch still happens, but nothing plays.
            if (audioClip != null)
            {
                CurrentMusicSourceInfo.Play(audioClip);
                // The volume is applied right after Play so the new clip starts at the current
                // music volume.
                CurrentMusicSourceInfo.RefreshVolume(musicVolume);
            }
        }

        /// <summary>
        /// Both sources are updated so a later switch uses the new volume.
        /// </summary>
        public void SetMusicVolume(float volume)
        {
            MusicSourceInfo1.RefreshVolume(volume);
            MusicSourceInfo2.RefreshVolume(volume);
        }
    }
}
