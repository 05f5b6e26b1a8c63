/*
 * Holds music clips, effect clips and the player prefab for SoundManager, and survives scene
 * loads.
 */
using UnityEngine;

public class SoundBox : MonoBehaviour
{
    public const int kClipMax = 30;

    public AudioClip[] BmgClip;
    public AudioClip[] FxClip;
    public GameObject SoundAudioSource;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
