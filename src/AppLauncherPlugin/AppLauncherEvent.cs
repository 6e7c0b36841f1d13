/*
 * Appends each success or error message as a new line of one growing string and draws that string
 * as an on-screen label.
 */
using UnityEngine;

namespace AppLauncherPlugin
{
    public class AppLauncherEvent : MonoBehaviour
    {
        string log = "Log:";

        void OnSuccess(string message)
        {
            log = log + "\n" + message;
        }

        void OnError(string message)
        {
            log = log + "\n" + message;
        }

        void OnGUI()
        {
            GUILayout.Label(log);
        }
    }
}
