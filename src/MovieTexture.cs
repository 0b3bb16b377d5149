/* Class that Replaces the missing Movie Texture of Unity iOS */

using System;
using UnityEngine;

[Serializable]
public class MovieTexture : Texture {

    new public AudioClip audioClip { get { return null; } }

    new public bool loop { get; set; }
    new public bool isPlaying { get; set; }
    new public bool isReadyToPlay {
        get { return true; }
    }

    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
    /// <summary>
    /// Pause and Stop behave the same here.
    /// </summary>
    public void Pause() { isPlaying = false; }
}
