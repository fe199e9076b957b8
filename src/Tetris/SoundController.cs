/*
 * Plays sounds by index into an inspector array of audio sources, so an ESoundType value must
 * match that array's order; an index past the end throws.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Номера звуков (источников в SoundController); 5, 6 - монета, 12, 13 - рулетка
    /// </summary>
    public enum ESoundType
    {
        ButtonOrSwitch = 0,
        Turn = 1,
        Drop = 2,
        Line = 3,
        GameOver = 4,
        RecordScore = 7
    }

    public static class Sounds
    {
        public const int ButtonOrSwitch = (int)ESoundType.ButtonOrSwitch;
    }

    public class SoundController : MonoSingleton<SoundController>
    {
        [SerializeField] private AudioSource[] _audioSources;

        public void PlayClip(int index)
        {
            _audioSources[index].Play();
        }

        public void PlayOneShotClip(int index, float volume = 1f)
        {
            // PlayOneShot layers the clip over whatever the source is playing, while PlayClip
            // restarts the source. Both use the source's pitch, as set by SetAudioSourcePitch.
            _audioSources[index].PlayOneShot(_audioSources[index].clip, volume);
        }

        public void SetAudioSourcePitch(int index, float pitch)
        {
            _audioSources[index].pitch = pitch;
        }
    }
}
