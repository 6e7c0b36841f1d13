/*
 * Fades a coloured overlay in while the target scene loads in the background with activation held
 * back. Once both are done, it activates the scene, then fades the overlay out after the scene
 * reports that it has loaded. The camera carrying the overlay survives the scene change. It is
 * destroyed at the end, when the time scale is restored and the end event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using RenleDex;

public class TransitionScene : MonoBehaviour
{
    public GameObject transitionCamera;
    public SpriteRenderer blackLayer;

    int sceneToSwitchTo;
    Color currentColor;
    float halfTime;
    float transitionTime;
    float transitionDirection = 1.0f;
    bool finishingTransition;

    bool fadeToColorComplete;
    bool newSceneLoaded;
    AsyncOperation sceneLoadOp;

    bool newSceneCompletelyReady;

	void Start ()
    {
        // Game time stays frozen for the whole transition and is restored in FinishTransition.
        Time.timeScale = 0;

        SceneManager.sceneLoaded += SceneManager_sceneLoaded;

        sceneToSwitchTo = UIController.shared.sceneToSwitchTo;
        currentColor = UIController.shared.sceneSwitchColor;
        // Keeps the overlay camera alive through the scene load this script starts.
        DontDestroyOnLoad(transitionCamera.gameObject);

        // The duration is split evenly: half for the fade in, half for the fade out.
        halfTime = UIController.shared.PopSceneSwitchDuration() * 0.5f;
        // Applies alpha 0 before the first frame is drawn.
        UpdateWithDelta(0);

        StartCoroutine(LoadSceneAsync(sceneToSwitchTo));
	}

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.buildIndex == sceneToSwitchTo){
            newSceneCompletelyReady = true;
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }
    }

    IEnumerator LoadSceneAsync(int buildIndex)
    {
        sceneLoadOp = SceneManager.LoadSceneAsync(sceneToSwitchTo);
        // While activation is held, Unity stops progress at 0.9, which is why the loop exits at
        // that value.
        sceneLoadOp.allowSceneActivation = false;

        while(sceneLoadOp.progress < 0.9f){
            yield return null;
        }
        newSceneLoaded = true;

        CheckNewSceneSwitch();
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }
	
    // this scene is timescale invariant - this avoids annoying issues
	void Update () 
    {
        UpdateWithDelta(Time.unscaledDeltaTime);
	}

    void UpdateWithDelta(float delta)
    {
        if(transitionCamera == null){
            Debug.LogError("Transition camera is null!");
            return;
        }

        delta = 0.017f;

        // The fade out waits until sceneLoaded has fired for the target scene.
        if(transitionDirection < 0 && newSceneCompletelyReady == false){
            return;
        }

        transitionTime += (delta * transitionDirection);
        transitionTime = Mathf.Clamp(transitionTime , 0 , halfTime);

        currentColor.a = transitionTime / halfTime;
        blackLayer.color = currentColor;

        // Direction 0 holds the overlay at full colour until CheckNewSceneSwitch sets it to -1.
        if(transitionTime >= halfTime && transitionDirection > 0){
            transitionDirection = 0;
            fadeToColorComplete = true;
            CheckNewSceneSwitch();
        }
        if(transitionTime <= 0 && transitionDirection < 0){
            finishingTransition = true;
            FinishTransition();
        }
    }

    void FinishTransition()
    {
        Time.timeScale = 1;
        Destroy(transitionCamera);
        transitionCamera = null;
        TTEventManager.SceneTransitionEnded();
    }

    void CheckNewSceneSwitch()
    {
        // Called both by the loader and by the fade; whichever finishes second activates the
        // scene.
        if(fadeToColorComplete && newSceneLoaded && sceneLoadOp != null){
            sceneLoadOp.allowSceneActivation = true;
            transitionDirection = -1;
            fadeToColorComplete = false;
            newSceneLoaded = false;
            sceneLoadOp = null;
        }
    }
}
