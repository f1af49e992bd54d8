/*
 * Maps a SoundType to one of four clips held in GameObjectsCache and plays it through a lazily
 * created singleton, subject to the stored sound setting.
 */
using System;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Settings;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class SoundManager
    {
        private static SoundManager _inst;

        public static SoundManager Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new SoundManager();
                }

                return _inst;
            }
        }

        private SoundManager()
        {
        }

        public void Play(SoundType soundType, float volume = 1, bool playIfSoundOff = false)
        {
            // Plays while sound is on, and while it is off only when playIfSoundOff is set.
            if (!StoredSettings.Inst.IsSoundOn && !playIfSoundOff)
            {
                return;
            }

            AudioClip clip;
            switch (soundType)
            {
                case SoundType.Goal:
                    clip = GameObjectsCache.Inst.AudioClip_Goal;
                    break;
                case SoundType.Kick:
                    clip = GameObjectsCache.Inst.AudioClip_Kick;
                    break;
                case SoundType.Shot:
                    clip = GameObjectsCache.Inst.AudioClip_Shot;
                    break;
                case SoundType.Whistle:
                    clip = GameObjectsCache.Inst.AudioClip_Whistle;
                    break;
                // Any SoundType value without a case here throws instead of playing nothing.
                default:
                    throw new InvalidOperationException("Unknown 'SoundType'");
            }

            // PlayClipAtPoint creates a temporary source at the world origin, so each call plays
            // on its own and overlapping sounds do not cut each other off.
            AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
        }
    }
}
