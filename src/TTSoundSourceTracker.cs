/*
 * Pairs one AudioSource with a count of active users of its looped clip. The manager raises and
 * lowers the count, and Resume unpauses only while at least one user remains.
 */
using UnityEngine;

public class TTSoundSourceTracker
{
    public int numSources;
    public AudioSource audioSource;

    public TTSoundSourceTracker(AudioSource anAudioSource)
    {
        audioSource = anAudioSource; 
        numSources = 0;
    }

    public void CleanClip()
    {
        // A non-zero count is logged, but the source is still stopped and cleared.
        if (numSources != 0)
        {
            Debug.LogError("CleanClip called with non-zero numSources"+audioSource.clip);
        }

        if (audioSource != null)
        {
            audioSource.Stop();
            audioSource.clip = null;            
        }
    }

    public void ForceStop()
    {
        audioSource.Stop();
        audioSource.clip = null;
        numSources = 0;
    }

    public void Pause()
    {
        audioSource.Pause();
    }
    
    public void Resume()
    {
        if (numSources > 0)
        {
            audioSource.UnPause();
        }
    }
}
