using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using Xunit;

// The engine stand-in is one world per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A player at the start (host/): runs the game with a prefs file of its own and types commands.</summary>
	sealed class Play : IDisposable
	{
		/// <summary>A save line of a player past the help of the first start.</summary>
		public const string Help = "i\tHelp\t1";

		/// <summary>How often a text shows something.</summary>
		public static int Count(string text, string what) { return Regex.Matches(text, Regex.Escape(what)).Count; }

		/// <summary>
		/// One writer serves every run of this player, so text printed before a restart stays
		/// readable through Printed.
		/// </summary>
		readonly StringWriter output = new StringWriter();
		/// <summary>
		/// How much of the output Printed has already handed back, as an offset into the writer's
		/// text.
		/// </summary>
		int read;
		public readonly string Prefs;
		public Game Game { get; private set; }

		public Play(params string[] args) : this(null, args) { }

		/// <summary>A game whose prefs file already holds a save: lines of "i|f|s TAB key TAB value".</summary>
		public static Play From(string[] saved, params string[] args) { return new Play(saved, args); }

		Play(string[] saved, string[] args)
		{
			// A fresh temp file per player, so tests never share prefs and a run only sees the
			// save it was given.
			Prefs = Path.Combine(Path.GetTempPath(), "dagashi-test-" + Guid.NewGuid().ToString("N") + ".prefs");
			// Without a save no file is written, and the game starts as it would on a first
			// launch.
			if (saved != null) File.WriteAllLines(Prefs, saved);
			Start(args);
		}

		/// <summary>Starts the game (again, when the last run has quit) on the same prefs file.</summary>
		public void Start(params string[] args)
		{
			// The prefs path goes after the caller's arguments, so every run of this player uses
			// this player's file.
			string[] all = new string[args.Length + 2];
			args.CopyTo(all, 0);
			all[args.Length] = "--prefs";
			all[args.Length + 1] = Prefs;
			Game = new Game(Options.Parse(all), output);
		}

		/// <summary>Types commands, one a line; returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			foreach (string c in commands) Game.Do(c);
			return Printed();
		}

		/// <summary>What was printed since the last call.</summary>
		public string Printed()
		{
			string all = output.ToString();
			// Only the text after the last read is returned. If nothing new was printed, this is
			// the empty string.
			string text = all.Substring(read);
			read = all.Length;
			return text;
		}

		/// <summary>From the splash through the title (and the help pages of a first start) into play.</summary>
		public void ToMain()
		{
			Do("wait 2.5", "tap TitleManager", "wait 0.5");
			// A save with the Help line, or a run that has quit, shows no help window, so there
			// are no pages to turn.
			if (Game.Quitted || UnityEngine.GameObject.Find("HelpWindow(Clone)") == null) return;
			for (int page = 0; page < 4; page++) Do("tap help_page" + page, "wait 0.5");
			Do("wait 2");
		}

		public void Dispose()
		{
			// A test may already have quit the game itself. File.Delete raises no error when no
			// save was ever written.
			if (!Game.Quitted) Game.Quit();
			File.Delete(Prefs);
		}
	}
}
