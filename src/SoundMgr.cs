/*
 * Plays background music and sound effects through a single AudioSource added to this singleton's
 * GameObject. Initialize maps incoming clips to SoundType values by their asset names and must run
 * before playback. The play methods then look clips up in that map and respect the IsBGSound and
 * IsSoundEffect switches.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class SoundMgr : UnitySingleTon<SoundMgr>
{
    private AudioSource m_Audio;

    private Dictionary<SoundType, AudioClip> m_Clips;

    private bool isInitialize;

    public bool IsSoundEffect;
    public bool IsBGSound;

    public bool Initialize(AudioClip[] clips)
    {
        m_Audio = gameObject.AddComponent<AudioSource>();
        m_Clips = new Dictionary<SoundType, AudioClip>();

        // Names not in the switch are logged and skipped. Dictionary.Add throws if two clips share
        // a name, and a SoundType with no matching clip stays absent, so later lookups of it throw
        // KeyNotFoundException.
        foreach (var item in clips)
        {
            switch (item.name)
            {
                case "BG_0":
                    m_Clips.Add(SoundType.BG, item);
                    break;

                case "Stand_Atk":
                    m_Clips.Add(SoundType.StandAtk, item);
                    break;

                case "Common_Toong":
                    m_Clips.Add(SoundType.Common_Toong, item);
                    break;

                case "Button_Touch":
                    m_Clips.Add(SoundType.Button_Touch, item);
                    break;

                case "point_die":
                    m_Clips.Add(SoundType.point_die, item);
                    break;

                case "skill01":
                    m_Clips.Add(SoundType.skill01, item);
                    break;

                case "ralvilor_CI":
                    m_Clips.Add(SoundType.ralvilor_CI, item);
                    break;

                default:
                    Log.Error("SoundMgr Initialize Error name : " + item.name);
                    break;
            }
        }

        gameObject.AddComponent<AudioListener>();

        isInitialize = true;

        // Both switches start on; callers turn them off by setting the public fields.
        IsSoundEffect = true;
        IsBGSound = true;

        return isInitialize;
    }

    /// <summary> 재생 </summary>
    public void PlayBG()
    {
        // Calls made before Initialize, or with the background music off, do nothing.
        if (false == isInitialize) return;
        if (false == IsBGSound) return;

        m_Audio.clip = m_Clips[SoundType.BG];
        // Looping keeps the track playing until StopBG, and PlayOneShot effects on the same source
        // do not cut it off.
        m_Audio.loop = true;
        m_Audio.Play();
    }

    public void StopBG()
    {
        m_Audio.Stop();
    }

    /// <summary> 클립팩에서 클립을 가져온다. </summary>
    /// <param name="type">사운드의 종류</param>
    public AudioClip GetClip(SoundType type)
    {
        if (false == isInitialize) return null;

        return m_Clips[type];
    }

    public void PlayOneShot(SoundType type)
    {
        if (false == isInitialize)
            return;

        if (false == IsSoundEffect)
            return;

        // Effects default to 30% volume; the overload below takes any scale.
        m_Audio.PlayOneShot(m_Clips[type], 0.3f);
    }

    public void PlayOneShot(SoundType type, float volumeScale)
    {
        if (false == isInitialize)
            return;

        if (false == IsSoundEffect)
            return;

        m_Audio.PlayOneShot(m_Clips[type], volumeScale);
    }
}
