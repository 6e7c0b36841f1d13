/*
 * Plays an intro video full screen and hands control back to UIController.shared when it ends.
 * Start records the start time and subscribes to player events and EasyTouch touches. The display
 * is enabled shortly after playback starts. End of playback, a player error, or a touch after 1.5
 * seconds leads to Finish, which pauses, fades out, stops and reports completion.
 */
using System;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class TTFullScreenVideo : MonoBehaviour {
    public MediaPlayer mp;
    public DisplayIMGUI display;

    private bool didShowDisplay = false;
    private bool didFinish = false;
    private DateTime startTime = DateTime.MaxValue;

    void Start()
    {
        startTime = DateTime.UtcNow;
        
        mp.Events.AddListener(OnVideoEvent);
        
        EasyTouch.On_TouchDown += On_TouchDown;
    }

    void On_TouchDown(Gesture gesture)
    {
        // Touches within 1.5 seconds of Start are ignored; a later touch goes to Finish.
        if((DateTime.UtcNow - startTime).TotalSeconds > 1.5)
        {
            Finish();
        }
    }

    void OnDestroy()
    {
        // EasyTouch's event is static, so without this the handler would still fire after this
        // object is destroyed.
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.Started:
				Invoke("ShowDisplay",0.04f); //AVPro bug,  SetRenderingMode does not work until one additional frame was renderered
                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
				Invoke("ShowDisplay",0.04f); //AVPro bug,  SetRenderingMode does not work until one additional frame was renderered
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                Finish();
                break;
            case MediaPlayerEvent.EventType.Error:
                Finish();
                break;
        }
    }
	
    private void SetAlpha(float alpha)
    {
        if (display != null)
            display._color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    private void ShowDisplay()
    {
        // Both Started and FirstFrameReady schedule this call, and the flag stops the second one
        // from repeating the work.
        if (!didShowDisplay)
        {
            didShowDisplay = true;
            if (display != null)
                display.enabled = true;
        }
    }

    private void Finish()
    {
        // An error, the end of playback and a touch can each call Finish; the flag lets only the
        // first one start the fade.
        if(!didFinish)
        {
            didFinish = true;
            mp.Pause();
            // Tweens alpha from 1 to 0 linearly over 0.075 s, and only then runs FinalFinish.
            DOTween.To(pNewValue=> { SetAlpha(pNewValue); }, 1f, 0f, 0.075f).SetEase(Ease.Linear).OnComplete(FinalFinish);
        }
    }

    private void FinalFinish()
    {
        mp.Stop();
        UIController.shared.IntroVideoFinished();
    }
}
