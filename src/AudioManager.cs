/*
 * Gives each configured Sound its own AudioSource on Awake, copying clip, volume and pitch, then
 * plays a sound found by name.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volumen;
            s.source.pitch = s.pitch;
        }
    }

    public void Play(string name)
    {
        Debug.Log("Play audio: "+name);
        // Array.Find returns null when no name matches, so the name must exist.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();
    }
}
