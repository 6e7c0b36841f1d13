using System;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Opencoding.CommandHandlerSystem;
using RenleDex;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// The host's steps: start the game, run frames of 1/60 s, hand in touches and keys, and read
	/// where the game is. Time only moves inside these steps.
	/// </summary>
	public static class Host
	{
		public const float Frame = 1f / 60f;

		/// <summary>A fresh engine, the screen (3:2 landscape), the save folder, the scenes, then the first scene.</summary>
		public static void Start(string saveFolder)
		{
			EngineHost.Reset();
			EngineHost.SetScreenSize(1704, 1136);
			EngineHost.SetSaveFolder(saveFolder);
			Build.Register();
			EngineHost.LoadFirstScene(Boot.SceneIndex);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				EngineHost.Step(Frame);
		}

		public static void Wait(float seconds)
		{
			Frames((int)Math.Round(seconds * 60));
		}

		/// <summary>
		/// The n-th live object of that name (a clone's "(Clone)" left out), in the order they were made.
		/// An object without a collider stands for its first active child that has one (a page for its room).
		/// </summary>
		public static GameObject Find(string name, int n = 1)
		{
			var found = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == name || go.name == name + "(Clone)").Skip(n - 1).FirstOrDefault();
			if (found != null && found.GetComponent<Collider2D>() == null)
			{
				var child = found.GetComponentsInChildren<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
				if (child != null)
					found = child.gameObject;
			}
			return found;
		}

		static GameObject Need(string name, int n)
		{
			var go = Find(name, n);
			if (go == null)
				System.Console.WriteLine("no object " + name + (n > 1 ? " " + n : ""));
			return go;
		}

		/// <summary>Runs frames until the touch handed in is over (a tap takes two).</summary>
		static void Settle()
		{
			Frames(1);
			for (int i = 0; i < 60 && EasyTouch.HostTouchPending(); i++)
				Frames(1);
		}

		public static bool Tap(string name, int n = 1)
		{
			var go = Need(name, n);
			if (go == null)
				return false;
			EasyTouch.HostTap(go);
			Settle();
			return true;
		}

		/// <summary>A touch on the play area of the game scene.</summary>
		public static bool Tap()
		{
			return Tap(GameScene.PlayArea);
		}

		/// <summary>A drag across 60 % of the screen: "left" moves the finger to the left (to the next page).</summary>
		public static void Swipe(bool left)
		{
			float w = Screen.width, y = Screen.height * 0.5f;
			var a = new Vector2(w * 0.8f, y);
			var b = new Vector2(w * 0.2f, y);
			EasyTouch.HostSwipe(left ? a : b, left ? b : a);
			Settle();
		}

		public static bool Hold(string name)
		{
			var go = Need(name, 1);
			if (go == null)
				return false;
			EasyTouch.HostTouchBegin(go);
			Frames(1);
			return true;
		}

		public static void Release()
		{
			EasyTouch.HostTouchEnd();
			Settle();
		}

		/// <summary>The Escape key (Android's back button), seen on the next frame.</summary>
		public static void Back()
		{
			EngineHost.PressKey(KeyCode.Escape);
			Frames(1);
		}

		public static void Console(string line)
		{
			CommandHandlers.Execute(line);
		}

		/// <summary>A cloud message with the data KEY=VALUE ... (a value runs up to the next " KEY=") handed to the messaging stand-in.</summary>
		public static void Message(string data)
		{
			var fields = new System.Collections.Generic.Dictionary<string, string>();
			foreach (var word in System.Text.RegularExpressions.Regex.Split(data, @"\s+(?=\w+=)"))
			{
				int eq = word.IndexOf('=');
				if (eq > 0)
					fields[word.Substring(0, eq)] = word.Substring(eq + 1);
			}
			Firebase.Messaging.FirebaseMessaging.DeliverMessageForHost(fields, false);
		}

		public static void Quit()
		{
			EngineHost.Quit();
		}

		/// <summary>One line: scene, layers and pop-up, set, level, mode, helmets, sound or music when off, doors (cheese, L locked, G golden), game state, cheese, jumps (puzzle: left, shown, countdown), tutorial, the player's platform, coordinate and helmet.</summary>
		public static string State()
		{
			var ui = UIController.shared;
			var inv = CultureInfo.InvariantCulture;
			var layers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
				.Where(m => m.isActiveAndEnabled && (m is TransitionableLayer || m is SetsLayer || m is PartyScene || m is FinaleLayer || m is TTFullScreenVideo || m is GameEndLayer))
				.Select(m => m.GetType().Name).Distinct().ToArray();
			string s = "scene=" + SceneManager.GetActiveScene().buildIndex
				+ " layer=" + (layers.Length > 0 ? string.Join("+", layers) : "-")
				+ (ui != null && ui.numSceneTransitions > 0 ? "(transition)" : "");
			var pager = UnityEngine.Object.FindObjectOfType<TTPagerControl>();
			if (pager != null)
				s += " page=" + pager.currentPage.ToString("0.##", inv);
			if (ui == null)
				return s;
			var popUp = ui.popUpManager.currentPopUp;
			s += " popup=" + (popUp != null ? popUp.gameObject.name.Replace("(Clone)", "") : "-")
				+ " set=" + (ui.activeSet != null ? ui.activeSet.setIndex.ToString() : "-")
				+ " level=" + (ui.activeLevel != null ? (ui.activeLevel.levelIndex + 1).ToString() : "-")
				+ " mode=" + ui.activeGameMode
				+ " helmets=" + (ui.dataCenter.infiniteHelmets ? "inf" : ui.dataCenter.numHelmets.ToString())
				+ (ui.dataCenter.soundOn ? "" : " sound=off") + (ui.dataCenter.musicOn ? "" : " music=off");
			var doors = UnityEngine.Object.FindObjectsOfType<LevelDoor>();
			if (doors.Length > 0)
				s += " doors=" + string.Join(",", doors.Select(d => d.lockRenderer.gameObject.activeSelf ? "L"
					: (Array.IndexOf(d.levelCheeseSprites, d.cheeseRenderer.sprite) + 1) + (d.doorRenderer.sprite == d.puzzleDoorGold ? "G" : "")));
			var game = GameController.Instance;
			if (game != null && game.gsm != null)
			{
				var gsm = game.gsm;
				s += " game=" + gsm.gameState + (game.gameOver ? "(over)" : "")
					+ " cheese=" + gsm.numCheese + " jumps=" + gsm.numJumps
					+ (gsm.gameMode == GameMode.Puzzle ? " jumpsLeft=" + gsm.puzzleJumpsLeft + " shown=" + game.userInput.jumpsLeftLabel.text
						+ (gsm.puzzleJumpsGameOverCountdown >= 0 ? " countdown=" + gsm.puzzleJumpsGameOverCountdown.ToString("0.0", inv) : "") : "");
				if (game.tutorialHelper.activeTutorial != null)
					s += " tutorial=" + game.tutorialHelper.activeTutorial.name.Replace("(Clone)", "");
				var player = game.levelContainer != null ? game.levelContainer.player : null;
				if (player != null)
					s += " player=" + (player.attachedPlatform != null ? player.attachedPlatform.identifier : "-") + ":"
						+ player.platformCoordinate.ToString("0.00", inv) + (player.clockwiseDirection ? ">" : "<") + " " + player.attachmentState
						+ (player.hasHelmet ? " helmet" : "");
			}
			return s;
		}

		/// <summary>Runs one typed command; false for quit.</summary>
		public static bool Run(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#"))
				return true;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap":
					if (arg == "")
						Tap();
					else
					{
						var words = arg.Split(' ');
						int n;
						if (words.Length > 1 && int.TryParse(words[words.Length - 1], out n))
							Tap(string.Join(" ", words.Take(words.Length - 1)), n);
						else
							Tap(arg);
					}
					break;
				case "swipe": Swipe(arg != "right"); break;
				case "hold": Hold(arg == "turbo" ? GameScene.Turbo : arg); break;
				case "release": Release(); break;
				case "back": Back(); break;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "console": Console(arg); break;
				case "message": Message(arg); break;
				case "alert": EngineHost.AnswerAlert(arg); break;
				case "state": System.Console.WriteLine(State()); break;
				case "quit": Quit(); return false;
				default: System.Console.WriteLine("unknown command: " + line.Trim()); break;
			}
			return true;
		}
	}
}
