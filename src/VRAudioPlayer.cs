using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Plays clips by name. Only clips loaded from Resources/Sounds at Awake are accepted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class VRAudioPlayer : MonoBehaviour 
{
    public static VRAudioPlayer Instance;
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;
    public AudioSource[] sources;

    Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();

    private float delayedLoopPlay;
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
        UnityEngine.Object[] allAudioClips = Resources.LoadAll("Sounds");
        if (allAudioClips.Length > 0)
        {
            for (int i = 0; i < allAudioClips.Length; i++)
            {
                // Every asset under Sounds is cast to AudioClip, so another type throws. For
                // duplicate names, the first loaded clip wins.
                AudioClip clip = (AudioClip)allAudioClips[i];
                if (!sounds.ContainsKey(clip.name))
                {
                    sounds.Add(clip.name, clip);
                }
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
            if (sounds.ContainsKey(clip.name))
            {
                // All one-shots share one source, so they overlap on it and follow its volume and
                // mute.
                oneShotSoundsSource.PlayOneShot(sounds[clip.name]);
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
        // A postfix already in use is stopped first, so the new loop replaces it.
        StopLoopSound(postfix);

        var loopObject = new GameObject();
        loopObject.transform.parent = transform;
        var audioSource = loopObject.AddComponent<AudioSource>();
        loopObject.name = "LoopSoundObject_" + postfix;

        audioSource.clip = sounds[clip.name];
        audioSource.loop = true;
        audioSource.Play();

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
    /// Affects only sources listed in the array; postfix loop objects created at runtime keep their
    /// mute state.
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
