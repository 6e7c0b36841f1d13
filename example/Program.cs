using System;

namespace Example
{
	/// <summary>
	/// The start: dotnet run --project example [SAVE_FOLDER]. Typed commands come one a line on
	/// standard input; time moves only inside them; the end of input quits.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Host.Start(args.Length > 0 ? args[0] : "save");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Host.Run(line))
					return;
			}
			Host.Quit();
		}
	}
}
