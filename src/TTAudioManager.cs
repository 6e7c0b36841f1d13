/*
 * Plays game audio through three assigned sources plus one added AudioSource per looped clip name,
 * and keeps them in step with the sound and music settings read from UIController's data center.
 * Setting-change events and the Pause/Resume calls both pause and unpause these sources. The
 * paused flag stops a sound-on event from resuming effects during a pause, and the two playing
 * flags decide whether music is brought back. Looped effects are reference-counted per clip name
 * through TTSoundSourceTracker, so each register call needs a matching remove call before the loop
 * stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TTAudioManager : MonoBehaviour
{    
    public AudioSource oneShotAudioSource;
    public AudioSource musicAudioSource;  
    public AudioSource stoppableSFXAudioSource;
    private bool soundOn;
    private bool musicOn;
    private bool paused = false;
    public AudioClip menuBgMusic;
    public AudioClip gameBgMusic;
    public AudioClip buttonSound;
    public AudioClip gameEndCheese1;
    public AudioClip gameEndCheese2;
    public AudioClip gameEndCheese3;
    public AudioClip highScoreBadge;
    public AudioClip setsLayerSwoosh;
    public AudioClip setUnlockSound;
    private bool playingMenuBgMusic = false;
    private bool playingGameBgMusic = false;
    private Tween stoppableSFXFadeTween;

    /// <summary>
    /// Keyed by clip name, so different clips that share a name also share one source and one
    /// count.
    /// </summary>
    private Dictionary<string, TTSoundSourceTracker> sourceTrackers = new Dictionary<string,TTSoundSourceTracker>();

	// Use this for initialization
    void Awake ()
    {
        // Subscribed here and removed in OnDestroy, so the static events keep no reference to a
        // destroyed manager.
        TTEventManager.OnSoundOnChanged += OnSoundOnChanged;
        TTEventManager.OnMusicOnChanged += OnMusicOnChanged;
        // The initial flags come from the data center, so UIController.shared must already be set
        // when this Awake runs.
        soundOn = UIController.shared.dataCenter.soundOn;
        musicOn = UIController.shared.dataCenter.musicOn;
    }

    void OnDestroy()
    {
        TTEventManager.OnSoundOnChanged -= OnSoundOnChanged;
        TTEventManager.OnMusicOnChanged -= OnMusicOnChanged;
    }

    void OnSoundOnChanged()
    {
        soundOn = UIController.shared.dataCenter.soundOn;

        if (soundOn)
        {        
            // While paused, turning sound on only records the flag, and Resume unpauses the
            // sources later.
            if (!paused)
            {
                foreach (TTSoundSourceTracker tracker in sourceTrackers.Values)
                {
                    tracker.Resume();
                }
                stoppableSFXAudioSource.UnPause();
            }
        }
        else
        {
            // Pausing rather than stopping keeps the loop counts and clips, so the loops can be
            // resumed.
            foreach (TTSoundSourceTracker tracker in sourceTrackers.Values)
            {
                tracker.Pause();
            }
            stoppableSFXAudioSource.Pause();
        }
    }

    void OnMusicOnChanged()
    {
        musicOn = UIController.shared.dataCenter.musicOn;

        if (musicOn)
        {
            if (playingGameBgMusic || playingMenuBgMusic)
            {
                musicAudioSource.Play();
            }
        }
        else
        {
            musicAudioSource.Pause();
        }
    }

    public void Pause()
    {
        paused = true;
        foreach (TTSoundSourceTracker tracker in sourceTrackers.Values)
        {
            tracker.Pause();
        }
        // Music is paused whatever musicOn is, and Resume unpauses it only when music is on and a
        // track is active.
        musicAudioSource.Pause();
        stoppableSFXAudioSource.Pause();
    }

    public void Resume()
    {
        paused = false;
        if (soundOn)
        {
            foreach (TTSoundSourceTracker tracker in sourceTrackers.Values)
            {
                tracker.Resume();
            }
            stoppableSFXAudioSource.UnPause();
        }
        if (musicOn)
        {
            if (playingGameBgMusic || playingMenuBgMusic)
            {
                musicAudioSource.UnPause();
            }
        }
    }

    /// <summary>
    /// Only one stoppable effect plays at a time: a new one replaces the current clip and sets
    /// volume back to 1, undoing any earlier fade.
    /// </summary>
    public void PlayStoppableSoundEffect(AudioClip clip)
    {
        if (soundOn)
        {
            // A fade still running from StopStoppableSoundEffect would silence the new effect.
            if (stoppableSFXFadeTween != null)
            {
                stoppableSFXFadeTween.Kill();
                stoppableSFXFadeTween = null;
            }
            stoppableSFXAudioSource.clip = clip;
            stoppableSFXAudioSource.volume = 1;
            stoppableSFXAudioSource.Play();         
        }
    }
	
    public void StopStoppableSoundEffect(AudioClip clip, bool forceStop = false)
    {
        // If the clips differ, another effect has replaced this one, so the call is ignored unless
        // forceStop is set.
        if (clip == stoppableSFXAudioSource.clip || forceStop)
        {
            // Fades to silence over 0.25 seconds and keeps the tween so a new effect can kill it.
            // When the fade ends, the clip is cleared only if it is still the same clip.
            stoppableSFXFadeTween = stoppableSFXAudioSource.DOFade(0, 0.25f).OnComplete(() => {
                if (stoppableSFXAudioSource.clip == clip || forceStop)
                {
                    stoppableSFXAudioSource.clip = null;
                }
            });
        }
    }

    /// <summary>
    /// Example: two callers register the same clip. The first call creates the source, sets the
    /// count to 1 and starts the loop. The second raises the count to 2 and only sets the volume,
    /// so the last caller's volume wins.
    /// </summary>
    public void RegisterLoopedSoundSourceForEffect(AudioClip clip, float volume = 1)
    {
        string name = clip.name;

        TTSoundSourceTracker tracker;
        if (!sourceTrackers.ContainsKey(name))
        {
            // One source is added to this GameObject per clip name and reused after its loop
            // stops.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            tracker = new TTSoundSourceTracker(source);
            sourceTrackers[name] = tracker;
        }
        else
        {            
            tracker = sourceTrackers[name];
        }

        tracker.numSources++;
        tracker.audioSource.volume = volume;
        if (tracker.numSources == 1)
        {
            tracker.audioSource.clip = clip;
            tracker.audioSource.loop = true;
            tracker.audioSource.Play();
        }

        // With sound off the loop still starts, but it is paused at once so a later sound-on event
        // can resume it.
        if (!soundOn)
        {
            tracker.Pause();
        }
    }

    public void RemoveLoopedSoundSourceForEffect(AudioClip clip)
    {
        string name = clip.name;

        // A name that was never registered is logged and ignored.
        if (!sourceTrackers.ContainsKey(name))
        {
            Debug.LogError("RemoveLoopedSoundSourceForEffect called for invalid clip: " + clip);
            return;
        }

        sourceTrackers[name].numSources--;
        // Clamping absorbs extra removals: one register followed by two removes leaves the count
        // at 0, not -1.
        if (sourceTrackers[name].numSources < 0)
        {
            sourceTrackers[name].numSources = 0;
        }
        if (sourceTrackers[name].numSources == 0)
        {            
            sourceTrackers[name].CleanClip();
        }
    }

    public void PlayOneShotSFX(AudioClip clip, float volumeScale = 1)
    {
        if (soundOn)
        {
            oneShotAudioSource.PlayOneShot(clip, volumeScale);
        }
    }

    /// <summary>
    /// Ignores soundOn, so the clip plays even when sound is turned off.
    /// </summary>
    void ForcePlayOneShotSFX(AudioClip clip, float volumeScale = 1)
    {
        oneShotAudioSource.PlayOneShot(clip, volumeScale);
    }

    public void ForceStopSFX()
    {
        foreach(TTSoundSourceTracker tracker in sourceTrackers.Values)
        {
            tracker.ForceStop();
        }
        // A null clip with forceStop fades out and clears whatever stoppable effect is playing.
        StopStoppableSoundEffect(null, true);
    }

    public void StopBackgroundMusic()
    {        
        if (playingMenuBgMusic || playingGameBgMusic)
        {
            musicAudioSource.Stop();
            playingGameBgMusic = false;
            playingMenuBgMusic = false;
        }
    }

    public void StartGameBackgroundMusic()
    {
        if (!playingGameBgMusic)
        {
            // Game music starts silent and fades up to 0.2 over 0.5 seconds, while menu music
            // starts directly at 0.2.
            musicAudioSource.volume = 0;
            if (playingMenuBgMusic)
            {
                musicAudioSource.Stop();
                playingMenuBgMusic = false;
            }
            musicAudioSource.clip = gameBgMusic;
            musicAudioSource.Play();
            playingGameBgMusic = true;
            // With music off, the track is loaded and paused so a later music-on event can resume
            // it.
            if (!musicOn)
            {
                musicAudioSource.Pause();
            }
            musicAudioSource.DOFade(0.2f, 0.5f);
        }
    }

    public void StartMenuBackgroundMusic()
    {
        // Calling this again while the menu track is already playing does nothing, so the track is
        // not restarted.
        if (!playingMenuBgMusic)
        {
            musicAudioSource.volume = 0.2f;
            if (playingGameBgMusic)
            {
                musicAudioSource.Stop();
                playingGameBgMusic = false;
            }
            musicAudioSource.clip = menuBgMusic;
            musicAudioSource.Play();
            playingMenuBgMusic = true;
            if (!musicOn)
            {
                musicAudioSource.Pause();
            }
        }
    }

    public void PlayButtonSound()
    {
        PlayOneShotSFX(buttonSound);
    }

    public void ForcePlayButtonSound()
    {
        ForcePlayOneShotSFX(buttonSound);
    }
}
