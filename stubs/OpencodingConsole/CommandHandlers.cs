// Stand-in for the Opencoding debug console: [CommandHandler] methods registered and run from a typed line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Opencoding.CommandHandlerSystem
{
	/// <summary>Marks a method as a console command, named after the method.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandHandlerAttribute : Attribute
	{
		public string Description { get; set; }
	}

	public static class CommandHandlers
	{
		static readonly List<MethodInfo> commands = new List<MethodInfo>();

		/// <summary>Collects the static methods of the type marked with [CommandHandler].</summary>
		public static void RegisterCommandHandlers(Type type)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.IsDefined(typeof(CommandHandlerAttribute), false) && !commands.Contains(method))
					commands.Add(method);
			}
		}

		/// <summary>
		/// Host call: runs one command line, "Name arg1 arg2 ..." (name case-insensitive, the overload
		/// taking that many arguments, each converted to its parameter type; "double quotes" keep
		/// spaces in an argument). Logs a result the command returns, or "unknown command"; false when
		/// no command ran.
		/// </summary>
		public static bool Execute(string line)
		{
			List<string> words = Split(line ?? string.Empty);
			if (words.Count == 0)
				return false;
			string name = words[0];
			words.RemoveAt(0);
			MethodInfo method = commands.Find(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == words.Count);
			if (method == null)
			{
				Debug.Log("unknown command: " + line.Trim());
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			var args = new object[parameters.Length];
			try
			{
				for (int i = 0; i < args.Length; i++)
					args[i] = Convert(words[i], parameters[i].ParameterType);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
			{
				Debug.Log("bad arguments for " + method.Name + ": " + e.Message);
				return false;
			}
			try
			{
				object result = method.Invoke(null, args);
				if (method.ReturnType != typeof(void))
					Debug.Log(result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static object Convert(string word, Type type)
		{
			if (type == typeof(string))
				return word;
			if (type.IsEnum)
				return Enum.Parse(type, word, true);
			return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		static List<string> Split(string line)
		{
			var words = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				if (char.IsWhiteSpace(line[i]))
				{
					i++;
					continue;
				}
				int start;
				if (line[i] == '"')
				{
					start = ++i;
					while (i < line.Length && line[i] != '"')
						i++;
					words.Add(line.Substring(start, i - start));
					i++;
					continue;
				}
				start = i;
				while (i < line.Length && !char.IsWhiteSpace(line[i]))
					i++;
				words.Add(line.Substring(start, i - start));
			}
			return words;
		}
	}
}
