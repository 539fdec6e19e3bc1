/*
 * Sound plays only while the PlayerPrefs flag is 1. StopAllSound and OpenAllSound just set that
 * flag, so they change what later PlaySound calls do, not clips already playing. The one
 * AudioSource is created lazily on the first play that is allowed.
 */
using UnityEngine;

namespace CommonWorkFlow.SoundManager
{
    //Plays the clips "Sounds/<name>" through one AudioSource; sound on/off is kept in PlayerPrefs.
    public static class MSoundManager
    {
        private const string SoundKey = "AllSoundOn";
        private static AudioSource _source;

        public static void PlaySound(string name, float volume)
        {
            if (!isAllVolumeOn())
                return;
            if (_source == null)
                _source = new GameObject("MSoundManager").AddComponent<AudioSource>();
            _source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name), volume);
        }

        public static void StopAllSound()
        {
            PlayerPrefs.SetInt(SoundKey, 0);
        }

        public static void OpenAllSound()
        {
            PlayerPrefs.SetInt(SoundKey, 1);
        }

        public static bool isAllVolumeOn()
        {
            // An unset key counts as on, so a fresh install plays sound.
            return PlayerPrefs.GetInt(SoundKey, 1) == 1;
        }
    }
}
