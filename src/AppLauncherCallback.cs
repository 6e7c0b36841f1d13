/*
 * Keeps a single instance alive across scene loads and passes incoming success and error message
 * strings to the link manager it takes from UIController at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppLauncherCallback : MonoBehaviour
{
    static AppLauncherCallback shared = null;

    private LinkManager linkManager;

    private void Awake ()
    {
        if (shared == null)
        {
            shared = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Until Start runs, linkManager is null, so any success or error message arriving earlier
        // is dropped.
        linkManager = UIController.shared.linkManager;
    }

    void OnSuccess(string message)
    {
        if (linkManager != null)
        {
            linkManager.OnAppLaunchSuccess(message);
        }
    }

    void OnError(string message)
    {
        if (linkManager != null)
        {
            linkManager.OnAppLaunchFail(message);
        }
    }
}
