/*
 * Plays sounds through a pool of SoundPlayer copies made from SoundBox's prefab. Initialize finds
 * the SoundBox object and maps each SoundType value to BmgClip entries first, then FxClip entries.
 * PlaySound treats types up to 4 as music and the rest as effects, and each group is gated by its
 * OptionManager flag. Music keeps a single current track, while kBgmRiver plays alongside it.
 * StopSound stops every pooled player holding the type's clip.
 */
using System.Collections.Generic;
using UnityEngine;

using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class SoundManager : TMonoSingleton<SoundManager>
{
    private SoundBox m_soundBox;
    private AudioSource m_AudioSource;

    private Dictionary<SoundType, AudioClip> m_soundClipDict;

    private ObjectPool<SoundPlayer> m_soundPlayerPool;

    private bool m_SoundFxActive = false;
    private bool m_SoundBgmActive = false;

    private SoundType m_currentBgmType;
    public SoundType CurrentBgmType { get { return m_currentBgmType; } }

    public override void Initialize()
    {
        m_soundBox = GameObject.Find("SoundBox").GetComponent<SoundBox>();
        m_AudioSource = m_soundBox.GetComponent<AudioSource>();

        m_soundClipDict = new Dictionary<SoundType, AudioClip>();

        // createSoundPlayer builds players as inactive children of the SoundBox, and
        // initializeSoundPlayer activates each player the pool hands out.
        m_soundPlayerPool = new ObjectPool<SoundPlayer>(5, createSoundPlayer, initializeSoundPlayer);

        initLoadSoundData();


    }

    private void initLoadSoundData()
    {
        int count = 0;
        m_currentBgmType = SoundType.kInvalid;
        // Types are matched to clips by their position in GetValues order, kInvalid included. For
        // example, with five music clips, positions 0 to 4 get BmgClip[0] to BmgClip[4] and
        // position 5 gets FxClip[0]. Positions past both arrays get no entry, and playing one of
        // those types throws.
        foreach (SoundType soundtype in System.Enum.GetValues(typeof(SoundType)))
        {
            if (count < m_soundBox.BmgClip.Length)
            {
                m_soundClipDict.Add(soundtype, m_soundBox.BmgClip[count]);
            }
            else if(count < m_soundBox.FxClip.Length + m_soundBox.BmgClip.Length)
            {
                m_soundClipDict.Add(soundtype, m_soundBox.FxClip[count - m_soundBox.BmgClip.Length]);
            }

            count++;
        }
    }

    private SoundPlayer createSoundPlayer()
    {
        GameObject p = Instantiate(m_soundBox.SoundAudioSource) as GameObject;
        p.transform.SetParent(m_soundBox.transform);
        p.SetActive(false);

        return p.GetComponent<SoundPlayer>();
    }

    private void initializeSoundPlayer(SoundPlayer soundPlayer)
    {
        soundPlayer.gameObject.SetActive(true);
    }

    public void PlaySound(SoundType sType, bool isLoop = false)
    {

        // Types 0 to 4 are music, checked against BGMEnable; anything higher is an effect, checked
        // against FxEnable.
        if ((int)sType <= 4)
        {
            if (!OptionManager.Instance.BGMEnable)
            {
                return;
            }

            // kBgmRiver is layered: it neither replaces nor becomes the current track.
            if (sType != SoundType.kBgmRiver)
            {
                // Asking for the track already current returns without starting a second copy.
                if (sType == m_currentBgmType)
                    return;

                if (m_currentBgmType != SoundType.kInvalid)
                    StopSound(m_currentBgmType);

                m_currentBgmType = sType;
            }
        }
        else
        {
            if (!OptionManager.Instance.FxEnable)
            {
                return;
            }
        }

        SoundPlayer p = m_soundPlayerPool.PopObject();
        p.Play(m_soundClipDict[sType], isLoop);
    }

    public void StopSound(SoundType type)
    {
        if (type == SoundType.kInvalid)
        {
            return;
        }

        // Matches pooled players by clip reference, whether they are playing or not.
        List<SoundPlayer> soundList = m_soundPlayerPool.m_objectPoolList.FindAll(x => x.GetCurrentClip() == m_soundClipDict[type]);

        foreach (SoundPlayer sp in soundList)
        {
            sp.Stop();

            // Stopping any music type, kBgmRiver included, clears the current track when at least
            // one player matched.
            if ((int)type <= 4)
            {
                m_currentBgmType = SoundType.kInvalid;
            }
        }
    }

    public void SetBgmActive(bool isActive)
    {
        OptionManager.Instance.BGMEnable = isActive;

        if (!isActive)
        {
            StopSound(SoundType.kBgmMain);
            StopSound(SoundType.kBgmRiver);
        }
        else
        {
            // Main is requested first and becomes the current track; river then plays over it.
            PlaySound(SoundType.kBgmMain, true);
            PlaySound(SoundType.kBgmRiver, true);
        }
    }

    public void SetFxActive(bool isActive)
    {
        OptionManager.Instance.FxEnable = isActive;
    }

    public bool IsDuplicatable(SoundType soundType)
    {
        // Effects may overlap; music types (0 to 4) may not.
        return (int)soundType > 4;
    }
}
