/*
 * Runs one game on the console, and for bad options prints the usage and exits with 2.
 */
using System;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			try
			{
				Game game = new Game(Options.Parse(args), Console.Out);
				game.Run(Console.In);
				return 0;
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(Options.Usage);
				return 2;
			}
		}
	}
}
