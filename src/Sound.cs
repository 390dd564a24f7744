/*
 * Serializable settings for one named clip: volume, pitch, and its runtime AudioSource.
 */
using UnityEngine;
using System;

[System.Serializable]

public class Sound 
{
    public string name;
    public AudioClip clip;
    [Range(0f,1f)]
    public float volumen;
    [Range(0.1f,3f)]
    public float pitch;
    [HideInInspector]
    public AudioSource source;

}
