/*
 * Scales the splash sprite evenly so it fills the screen height, then after one second asks
 * UIController to start the main menu scene.
 */
using UnityEngine;
using RenleDex;

public class SplashScreen : MonoBehaviour
{
    public SpriteRenderer splashScreen;

	void Start ()
    {
        // set the splashscreen size we are fit to view
        float scaleToFit = Device.orthoScreenHeight / splashScreen.bounds.size.y ;
        splashScreen.transform.localScale = new Vector3(scaleToFit , scaleToFit , 1);

        Invoke("NextScene" , 1.0f);	
	}

    void NextScene()
    {
        UIController.shared.BeginWithMainMenuScene();    
    }
}
