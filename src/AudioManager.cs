/*
 * Loads every AudioClip under two Resources folders into index-addressed lists and plays them
 * through two AudioSources: one taken from the main camera for looping music and one added to this
 * object for one-shot effects. Init must run before any Play call, since the lists and sources are
 * created there, and callers pick a clip by its position in the load order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMono<AudioManager>
{
    private List<AudioClip> Sounds;
    private List<AudioClip> BGMs;

    [SerializeField]
    private AudioSource mBGM;

    [SerializeField]
    private AudioSource mSound;

    public override void Init()
    {
        base.Init();
        this.Sounds = new List<AudioClip>();
        this.BGMs = new List<AudioClip>();
        this.mBGM = Camera.main.GetComponent<AudioSource>();
        this.mSound = gameObject.AddComponent<AudioSource>();
        // Music volume comes from the MUSIC_ENABLE preference: 1, also the default when the key is
        // unset, gives full volume, and any other stored value mutes it.
        this.mBGM.volume = PlayerPrefs.GetInt("MUSIC_ENABLE", 1) == 1 ? 1 : 0;
        AudioClip[] soundClips = Resources.LoadAll<AudioClip>("Sound/EffectSound");
        AudioClip[] bgmClips = Resources.LoadAll<AudioClip>("Sound/BackgroundMusic");
        this.Sounds.AddRange(soundClips);
        this.BGMs.AddRange(bgmClips);
        transform.parent = Camera.main.transform;
        this.mBGM.playOnAwake = false;
        this.mSound.playOnAwake = false;
    }

    public void PlaySound(int index, Vector3 point)
    {
        // Out-of-range indices are ignored, including every index when no clips were found.
        if (index >= Sounds.Count || index < 0)
        {
            return;
        }
        // PlayClipAtPoint creates its own temporary positional source, so overlapping calls don't
        // cut each other off, unlike the shared mSound below.
        AudioSource.PlayClipAtPoint(Sounds[index], point);
    }

    public void PlaySound(int index)
    {
        if (index >= Sounds.Count || index < 0)
        {
            return;
        }
        this.mSound.clip = Sounds[index];
        // All effects share this one source, so starting a new effect here stops the one still
        // playing.
        this.mSound.Play();
        this.mSound.loop = false;
    }

    public void PlayBGM(int index)
    {
        if (index >= BGMs.Count || index < 0)
        {
            return;
        }
        this.mBGM.clip = BGMs[index];
        this.mBGM.Play();
        this.mBGM.loop = true;
    }

    public void SetBGMVolume(float v)
    {
        this.mBGM.volume = v;
    }
}
