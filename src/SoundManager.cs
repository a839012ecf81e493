using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. The clips are set on the object; it survives scene loads
/// (GamePlayManager.ReloadGame destroys it). Muting goes through AudioListener.volume and is kept
/// in PlayerPrefs.
/// </summary>
public class SoundManager : MSingleton<SoundManager>
{
    const string SOUNDS_ON_KEY = "soundsOn";

    public AudioSource sfxSource;
    public AudioSource musicSource;

    public List<SingleSfxClip> singleSfx = new List<SingleSfxClip>();
    public List<SfxSequence> sequences = new List<SfxSequence>();
    public List<MainMusicClip> mainMusic = new List<MainMusicClip>();
    public List<RandomSfxClips> randomSfx = new List<RandomSfxClips>();

    /// <summary>
    /// Coins picked up one after another climb through its clips.
    /// </summary>
    public SfxSequence coinSequence = new SfxSequence();

    public override void Awake()
    {
        base.Awake();
        AudioListener.volume = PlayerPrefs.GetInt(SOUNDS_ON_KEY, 1);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Switches all sound off when it is on, and on otherwise.
    /// </summary>
    public static void OnOffSounds()
    {
        AudioListener.volume = AudioListener.volume == 0 ? 1f : 0f;
        PlayerPrefs.SetInt(SOUNDS_ON_KEY, (int)AudioListener.volume);
    }

    public void PlaySingleSfx(Sfx_Single sfx)
    {
        var entry = singleSfx.Find(o => o.type == sfx);
        if (entry != null)
        {
            PlayClip(entry.clip);
        }
    }

    /// <summary>
    /// Plays the sequence's next clip when called again within delay seconds, else its first.
    /// </summary>
    public void PlaySfxSeqence(Sfx_Sequence sfx, float delay)
    {
        var sequence = sequences.Find(o => o.type == sfx);
        if (sequence != null)
        {
            sequence.Play(delay);
        }
    }

    public void PlayMainMusic(Sfx_MainMusic music)
    {
        var entry = mainMusic.Find(o => o.type == music);
        if (entry == null || musicSource.clip == entry.clip)
        {
            return;
        }

        musicSource.clip = entry.clip;
        musicSource.loop = true;
        musicSource.Play();
    }

    /// <summary>
    /// Plays one of the type's clips at random, after delay seconds.
    /// </summary>
    public void PlayRandomSfx(E_SfxRandomType sfx, float delay)
    {
        var entry = randomSfx.Find(o => o.type == sfx);
        if (entry == null || entry.clips.Count == 0)
        {
            return;
        }

        var clip = entry.clips[UnityEngine.Random.Range(0, entry.clips.Count)];
        if (delay > 0f)
        {
            StartCoroutine(PlayClipDelayed(clip, delay));
        }
        else
        {
            PlayClip(clip);
        }
    }

    public void PlayClip(AudioClip clip)
    {
        if (clip != null)
        {
            sfxSource.PlayOneShot(clip);
        }
    }

    private IEnumerator PlayClipDelayed(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayClip(clip);
    }
}

[Serializable]
public class SingleSfxClip
{
    public Sfx_Single type;
    public AudioClip clip;
}

[Serializable]
public class MainMusicClip
{
    public Sfx_MainMusic type;
    public AudioClip clip;
}

[Serializable]
public class RandomSfxClips
{
    public E_SfxRandomType type;
    public List<AudioClip> clips = new List<AudioClip>();
}

/// <summary>
/// Clips played one after another: each Play within resetTime seconds of the last plays the next
/// clip (the last one repeats), a later Play starts again from the first.
/// </summary>
[Serializable]
public class SfxSequence
{
    public Sfx_Sequence type;
    public List<AudioClip> clips = new List<AudioClip>();

    int _index;
    float _lastPlayTime = float.MinValue;

    public void Play(float resetTime)
    {
        if (clips.Count == 0)
        {
            return;
        }

        _index = Time.time - _lastPlayTime <= resetTime ? Mathf.Min(_index + 1, clips.Count - 1) : 0;
        _lastPlayTime = Time.time;
        MSingleton<SoundManager>.Instance.PlayClip(clips[_index]);
    }
}
