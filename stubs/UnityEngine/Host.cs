// Stand-in for Unity's engine: the host's side (what the player application does), for the example and the tests.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // A fresh world: every object destroyed (scripts get OnDisable/OnDestroy), scenes, time,
        // keys, screen, save folder and PlayerPrefs (in memory) back to their start.
        public static void Reset()
        {
            World.Clear();
            Input.pressed.Clear(); Input.down.Clear();
            Screen.w = 640; Screen.h = 1136;
            Application.saveFolder = Application.DefaultSaveFolder;
            Application.quitRequested = false;
            Application.targetFrameRate = -1;
            PlayerPrefs.DeleteAll();
            Random.rng = new System.Random(1);
            EventSystems.EventSystem.current = null;
            RenderTexture.active = null;
            AndroidJavaObject.alertShown = false;
        }

        public static void SetScreenSize(int width, int height) { Screen.w = width; Screen.h = height; }

        // Creates the folder, makes it Application.persistentDataPath and reads PlayerPrefs from it.
        public static void SetSaveFolder(string path)
        {
            Directory.CreateDirectory(path);
            Application.saveFolder = Path.GetFullPath(path);
            PlayerPrefs.Load();
        }

        // The builder creates the scene's objects; they belong to that scene and wake (Awake,
        // OnEnable) once the builder has returned.
        public static void RegisterScene(int buildIndex, Action builder) { World.builders[buildIndex] = builder; }

        // Loads a registered scene at once, as the player does with its first scene.
        public static void LoadFirstScene(int buildIndex) { World.LoadNow(buildIndex, LoadSceneMode.Single); }

        // One frame: time, input, Start, 2D triggers, Update, Invoke, coroutines, LateUpdate,
        // destroys, then scene loads.
        public static void Step(float delta = 1f / 60f) { World.Step(delta); }

        // Frames of 1/60 s for that many seconds.
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) World.Step(1f / 60f);
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        public static void Pause(bool paused) { World.SendToAll("OnApplicationPause", paused, true); }

        // OnApplicationQuit to every live script, then PlayerPrefs saved.
        public static void Quit()
        {
            World.SendToAll("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        // The user answers the native plugin's alert ("accept", "neutral" or "reject"): the plugin
        // sends it to the game's TTPluginHelper object, as UnitySendMessage does.
        public static void AnswerAlert(string response)
        {
            if (!AndroidJavaObject.alertShown)
            {
                Debug.Log("Alert: none shown");
                return;
            }
            AndroidJavaObject.alertShown = false;
            GameObject.Find("TTPluginHelper").SendMessage("OnAlertFinish", response, SendMessageOptions.DontRequireReceiver);
        }

        // True once the game has called Application.Quit.
        public static bool QuitRequested { get { return Application.quitRequested; } }

        // A prefab: an asset outside every scene. Its scripts get no messages, it is never found,
        // touched or unloaded. Children put under it (parent first, then components) are part of it.
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, World.assets);
            go.deferred = false;
            return go;
        }

        // A blank sprite of that size in world units, centred on its pivot.
        public static Sprite CreateSprite(float width, float height) { return new Sprite { size = new Vector2(width, height) }; }

        // A silent clip of that length in seconds.
        public static AudioClip CreateAudioClip(string name, float length) { return new AudioClip { name = name, lengthSeconds = length }; }
    }
}
