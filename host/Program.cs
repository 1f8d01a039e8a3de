using System;

namespace Patrol.Host
{
	/// <summary>
	/// Starts the game and reads commands from standard input, one a line, until quit or the end
	/// of input. Options: --data &lt;folder&gt; (the player's data, default ./.userdata).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = "./.userdata";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data")
				{
					dataPath = args[i + 1];
				}
			}
			GameStart.Boot(dataPath);
			GameStart.RunFrames(1);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!GameStart.Execute(line, Console.Out))
				{
					return 0;
				}
			}
			GameStart.Quit();
			return 0;
		}
	}
}
