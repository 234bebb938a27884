/*
 * Keeps one music player alive across scene loads and switches its AudioSource between menu, game,
 * desert and survival clips. Awake keeps a single instance and caches the AudioSource, so the
 * Start methods rely on Awake having run. Each Start method replaces the clip only when it differs
 * from the current one. Calling it again while the same track plays leaves playback uninterrupted,
 * and a stopped source is restarted.
 */
using System;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    AudioSource audioSource;

    public AudioClip menuMusic;
    public AudioClip menuMusicChristmas;
    public AudioClip gameMusic;
    public AudioClip desertGameMusic;
    public AudioClip survivalMusic;

    static MusicPlayer instance = null;
    
    public static MusicPlayer Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // A duplicate destroys its own object and returns early, so the existing instance and its
        // track keep running.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        
        DontDestroyOnLoad(this.gameObject);

        audioSource = GetComponent<AudioSource>();
    }
    
    public void StartMenuMusic()
    {
        AudioClip newClip = menuMusic;
        
        // The Christmas clip is used only when a DisableByDateRange child exists and reports its
        // range active; otherwise the regular menu clip is kept.
        DisableByDateRange christmasRange = GetComponentInChildren<DisableByDateRange>();

        if (christmasRange != null)
        {
            if (christmasRange.IsDateRangeActive())
            {
                newClip = menuMusicChristmas;
            }
        }

        // Check for clip change
        if (!audioSource.clip.Equals(newClip))
        {
            audioSource.Stop();
            audioSource.clip = newClip;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
    
    public void StartMusic()
    {
        // Check for clip change
        if (!audioSource.clip.Equals(gameMusic))
        {
            audioSource.Stop();
            audioSource.clip = gameMusic;
        }
        
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void StartDesertMusic()
    {
        // Check for clip change
        if (!audioSource.clip.Equals(desertGameMusic))
        {
            audioSource.Stop();
            audioSource.clip = desertGameMusic;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
    
    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void StartSurvivalMusic()
    {
        // Check for clip change
        if (!audioSource.clip.Equals(survivalMusic))
        {
            audioSource.Stop();
            audioSource.clip = survivalMusic;
        }

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
}
