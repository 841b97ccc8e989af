/*
 * Plays background music, a tap sound, a bonus-tap track and pooled sound effects, gated by the
 * music and SFX flags read live from SettingController. Effect clips are looked up by name in a
 * dictionary built lazily from sfxList on first use. Because the keys are clip names, SFXType
 * names must match clip names. PlaySFX rotates through sfxSourceList so overlapping effects use
 * different AudioSources.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : Singleton<SoundController>
{
    bool isMusicOn { get { return Singleton<SettingController>.Instance.IsMusicOn; } }
    bool isSFXOn { get { return Singleton<SettingController>.Instance.IsSFXOn; } }

    public AudioSource bgmSource;
    public AudioSource tapBonusBGMSource;

    [Header("BGM")]
    public List<AudioClip> bgmClipList;

    [Header("Tap")]
    public AudioSource tapSource;

    [Header("SFX")]
    public List<AudioSource> sfxSourceList = new List<AudioSource>();
    public List<AudioClip> sfxList = new List<AudioClip>();
    private Dictionary<string, AudioClip> idToSfxDic = new Dictionary<string, AudioClip>();

    public void UpdatePlayBGM()
    {
        if (isMusicOn)
        {
            if(!bgmSource.isPlaying)
            {
                bgmSource.Play();
            }
        }
        else
        {
            if (bgmSource.isPlaying)
            {
                bgmSource.Stop();
            }
        }
    }

    public void ChangeBGM(int _lv)
    {
        // _lv is 1-based, so level 1 picks the first clip. Levels past the end of the list leave
        // the music unchanged, and _lv must be at least 1.
        if (_lv - 1 < bgmClipList.Count)
        {
            // Only a different clip triggers a change, so repeated calls with the same level don't
            // restart the track.
            if (bgmSource.clip != bgmClipList[_lv - 1])
            {
                bgmSource.clip = bgmClipList[_lv - 1];
                if (isMusicOn)
                {
                    bgmSource.Play();
                }
                else
                {
                    bgmSource.Stop();
                }
            }
        }
    }

    public void PlayTap()
    {
        if (!isSFXOn)
        {
            return;
        }
        SetSFX();
        tapSource.clip = idToSfxDic[SFXType.Tap.ToString()];
		tapSource.Play();
    }

    public void PlaySFX(SFXType _type)
    {
        // Round-robin: with sources A, B and C, successive calls play on A, B, C, then A again.
        // The list must not be empty.
        AudioSource audio = sfxSourceList[0];
        sfxSourceList.Remove(audio);
        sfxSourceList.Add(audio);
        PlaySFX(_type, audio);
    }

    public void UpdateBonusTapVolume()
    {
        if (isSFXOn)
        {
            tapBonusBGMSource.volume = 1f;
        }
        else
        {
            tapBonusBGMSource.volume = 0f;
        }
    }

    public void PlayBonusTap()
    {
        if (!isSFXOn)
        {
            return;
        }
        // Mutes the BGM rather than stopping it, so StopPlayBonusTap can bring it back by
        // restoring the volume.
        bgmSource.volume = 0f;
        tapBonusBGMSource.Play();
    }

    public void StopPlayBonusTap()
    {
        bgmSource.volume = 1f;
        UpdatePlayBGM();
        tapBonusBGMSource.Stop();
    }

    public void PlaySFX(SFXType _type, AudioSource audio)
    {
        SetSFX();
        if (!isSFXOn)
        {
            return;
        }
        string str = _type.ToString();
        if (idToSfxDic.ContainsKey(str))
        {
            audio.clip = idToSfxDic[str];
            audio.Play();
        }else
        {
            Debug.LogError("NoType: " + _type.ToString());
        }
    }

    private void SetSFX()
    {
        // A non-empty dictionary means it is already built; duplicate clip names would make Add
        // throw.
        if (idToSfxDic.Count > 0)
        {
            return;
        }
        foreach (AudioClip clip in sfxList)
        {
            idToSfxDic.Add(clip.name, clip);
        }
    }
}
