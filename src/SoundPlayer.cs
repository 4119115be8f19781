using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Plays clips by name. Only clips loaded from Resources/Sounds at Awake are accepted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour 
{
    public static SoundPlayer Instance;
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;
    public AudioSource[] sources;

    Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();

    private bool isSoundMuted;
    private float delayedLoopPlay;
    private float delayedPlay;
    private AudioClip delayedLoopClip;
    private AudioClip delayedClip;
    private bool canStop;

    void Awake()
    {
        // The last instance to awake replaces Instance.
        Instance = this;
        GetAllSounds();
    }

    void Start() 
    {

    }

    void Update() 
    {
        // A delayed loop counts down in scaled time. StopLoopSound with no postfix cancels it by
        // clearing canStop.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;
            if (delayedLoopPlay <= 0)
            {
                delayedLoopPlay = 0;
                // Fires with no postfix, so it reaches only the shared loop source and only if
                // that source is idle.
                PlayLoopSound(delayedLoopClip);
            }
        }
    }

    void GetAllSounds()
    {
        // Every asset under Sounds is cast to AudioClip, so another asset type throws.
        // Dictionary.Add also throws on two clips with the same name.
        UnityEngine.Object[] allAudioClips = Resources.LoadAll("Sounds");
        if (allAudioClips.Length > 0)
        {
            for (int i = 0; i < allAudioClips.Length; i++)
            {
                AudioClip clip = (AudioClip)allAudioClips[i];
                sounds.Add(clip.name, clip);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            // A clip is matched by name only; any clip with a loaded name passes.
            if (sounds.ContainsKey(clip.name))
            {
                CreateOneShotObject(clip, clip.name);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateOneShotObject(AudioClip clip, string postfix)
    {
        // Each one-shot gets its own temporary child, destroyed after the clip length, so
        // overlapping sounds don't cut each other off.
        var oneShot = new GameObject();
        oneShot.transform.parent = transform;
        var audioSource = oneShot.AddComponent<AudioSource>();
        oneShot.name = "OneShotObject_" + postfix;
        audioSource.PlayOneShot(clip);
        Destroy(oneShot, clip.length);
    }

    /// <summary>
    /// This plays a Loop sound. when postfix != "" . It creates a loop object for overlaying loop sounds
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="delay"></param>
    /// <param name="postfix"></param>
    public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                // A nonzero delay only stores the clip and drops postfix. A second delayed call
                // replaces the pending one.
                if (delay == 0)
                {
                    if (postfix == string.Empty)
                    {
                        // The shared source ignores new clips while playing, so call StopLoopSound
                        // first to switch clips.
                        if (!loopSoundSource.isPlaying)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                    {
                        CreateLoopObject(clip, postfix);
                    }
                }
                else
                {
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    void CreateLoopObject(AudioClip clip, string postfix)
    {
        var loopObject = new GameObject();
        loopObject.transform.parent = transform;
        var audioSource = loopObject.AddComponent<AudioSource>();
        loopObject.name = "LoopSoundObject_" + postfix;
        audioSource.clip = sounds[clip.name];
        audioSource.loop = true;
        audioSource.Play();

        // SortedList.Add throws if the postfix is already in use, so stop that postfix before
        // starting it again.
        loopObjectsList.Add(postfix, loopObject);
    }

    /// <summary>
    /// This stops the loop sound, with or without postfix
    /// </summary>
    /// <param name="postfix"></param>
    public void StopLoopSound(string postfix = "")
    {
        if (postfix == string.Empty)
        {
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            loopSoundSource.clip = null;
            StopDelayedSound();
        }
        else if (loopObjectsList.ContainsKey(postfix))
        {
            Destroy(loopObjectsList[postfix].gameObject);
            loopObjectsList.Remove(postfix);
        }
    }

    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;
            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    /// <summary>
    /// Affects only sources listed in the array, not objects created at runtime.
    /// </summary>
    public void MuteSounds(bool flag)
    {
        foreach (AudioSource item in sources)
        {
            item.mute = flag;
        }
    }

    public void SetLoopPitch(float value)
    {
        loopSoundSource.pitch = value;
    }

    /// <summary>
    /// Volume applies to the shared loop source and every postfix loop object; pitch above does
    /// not.
    /// </summary>
    public void SetLoopVolume(float value)
    {
        loopSoundSource.volume = value;

        if (loopObjectsList.Count > 0)
        {
            foreach (var item in loopObjectsList.Values)
            {
                item.GetComponent<AudioSource>().volume = value;
            }
        }
    }
}
