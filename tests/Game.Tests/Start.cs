using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start as a fresh process runs it, for each test.</summary>
	static class Start
	{
		static Dictionary<FieldInfo, object> firstValues;

		/// <summary>
		/// The game's static fields back to their first values (as in a new process), then the
		/// example's start on a save folder (a fresh one unless given), run to the main menu.
		/// </summary>
		public static string Boot(string saveFolder = null, bool toMainMenu = true)
		{
			ResetGameStatics();
			saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Host.Start(saveFolder);
			if (toMainMenu)
				Host.Wait(3);
			return saveFolder;
		}

		/// <summary>The game's static fields as the assembly first holds them, before any test.</summary>
		[ModuleInitializer]
		internal static void SnapshotGameStatics()
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (var type in typeof(UIController).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
					continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						firstValues[f] = f.GetValue(null);
			}
		}

		public static void ResetGameStatics()
		{
			foreach (var kv in firstValues)
				kv.Key.SetValue(null, kv.Value);
		}

		/// <summary>Standard output (where Debug.Log goes) while the action runs.</summary>
		public static string Output(Action action)
		{
			var old = Console.Out;
			var text = new StringWriter();
			Console.SetOut(text);
			try { action(); }
			finally { Console.SetOut(old); }
			return text.ToString();
		}
	}
}
