/*
 * Drives one game from typed commands. Options parsed from the command line set up a Game, whose
 * constructor resets the engine, restores the game's statics to their first values, opens the
 * prefs file and loads scene 0. Run feeds each input line to Do, which turns taps, swipes and
 * waits into pointer states and frames. Each frame advances the engine by a thirtieth of a second
 * and then sleeps, so the run keeps real time. Look prints the live object tree as text, and Quit
 * sends the quit message and flushes the prefs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>The command line of the start.</summary>
	public sealed class Options
	{
		public TimeManager.TimeSpeed Speed = TimeManager.TimeSpeed.x1;
		public string Prefs = "dagashi.prefs";
		public localizeManager.LANGUAGE Language = localizeManager.LANGUAGE.JPN;
		public bool OpenTaptap, UseSdkExit, Offline;

		public const string Usage = "usage: dagashi [--speed x1|x1min|...|x180min] [--prefs FILE] [--language JPN|CHN|KOR] [--taptap] [--sdk-exit] [--offline]";

		public static Options Parse(params string[] args)
		{
			// Every field keeps its default unless its flag appears; any other word throws, and
			// Program reports that with the usage.
			Options o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					// Speed names must match the enum exactly, while language names ignore case
					// (the true argument), so jpn works but X1 does not; an unknown name makes
					// Enum.Parse throw ArgumentException.
					case "--speed": o.Speed = Enum.Parse<TimeManager.TimeSpeed>(Value(args, ++i)); break;
					case "--prefs": o.Prefs = Value(args, ++i); break;
					case "--language": o.Language = Enum.Parse<localizeManager.LANGUAGE>(Value(args, ++i), true); break;
					case "--taptap": o.OpenTaptap = true; break;
					case "--sdk-exit": o.UseSdkExit = true; break;
					case "--offline": o.Offline = true; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return o;
		}
		static string Value(string[] args, int i)
		{
			// The caller has already advanced i past the flag, so args[i - 1] is the flag itself:
			// a trailing --prefs gives "--prefs needs a value".
			if (i >= args.Length) throw new ArgumentException(args[i - 1] + " needs a value");
			return args[i];
		}
	}

	/// <summary>One run of the game: the engine's part (scenes, frames at 30 a second, the pointer) and the typed commands.</summary>
	public sealed class Game
	{
		public const float FrameTime = 1f / 30f;
		readonly TextWriter output;
		readonly Stopwatch clock = Stopwatch.StartNew();
		/// <summary>
		/// The clock second at which the current frame should end; Frame moves it on by FrameTime
		/// and sleeps until then.
		/// </summary>
		double nextFrame;
		public bool Quitted { get; private set; }
		/// <summary>
		/// Static, so every Game in the process shares it: the first Game fills it, and each later
		/// Game restores from it.
		/// </summary>
		static readonly Dictionary<FieldInfo, object> firstStatics = new Dictionary<FieldInfo, object>();

		public Game(Options options, TextWriter output)
		{
			this.output = output;
			Engine.Reset();
			// a new run of the player: the statics of the game and the plug-ins as a new process has them (a type
			// initializer runs once a process, so their first values are kept and put back)
			if (firstStatics.Count == 0)
				foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(CYReceiver).Assembly })
					foreach (Type t in a.GetTypes())
						if (!t.IsGenericTypeDefinition)
							foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								if (!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = f.GetValue(null);
			// Puts each kept static back, so a second Game in one process starts with the first
			// one's values; const and readonly fields are skipped, and open generic types are
			// skipped because their statics cannot be read.
			foreach (KeyValuePair<FieldInfo, object> s in firstStatics) s.Key.SetValue(null, s.Value);
			Engine.Out = output;
			Engine.Platform = RuntimePlatform.Android;
			Engine.Reachability = options.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Open(options.Prefs);
			localizeManager.currentLanguage = options.Language;
			CYReceiver.b_OpenTaptap = options.OpenTaptap;
			CYReceiver.b_IsUseSDKExit = options.UseSdkExit;
			// Later scene loads build their scenes from the same options; the first load builds
			// scene 0 now, and one frame runs so its objects start before the first command.
			Engine.SceneBuilder = index => Scenes.Build(index, options);
			Engine.LoadScene(0, () => Scenes.Build(0, options));
			Frame();
		}

		public void Run(TextReader input)
		{
			string line;
			while (!Quitted && (line = input.ReadLine()) != null) Do(line);
			if (!Quitted) Quit();
		}

		/// <summary>Runs one typed command.</summary>
		public void Do(string line)
		{
			// A null separator splits on any whitespace and RemoveEmptyEntries drops the blanks,
			// so "  tap   x " gives two words and a blank line does nothing.
			string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) return;
			switch (word[0])
			{
				// A known word with the wrong word count, or with a number that does not parse,
				// fails its when guard and falls through to the unknown-command message.
				case "tap" when word.Length == 2: Tap(word[1]); break;
				case "swipe" when word.Length == 4 && Number(word[2], out float dx) && Number(word[3], out float dy): Swipe(word[1], dx, dy); break;
				case "wait" when word.Length == 2 && Number(word[1], out float seconds): Wait(seconds); break;
				case "key" when word.Length == 2 && word[1] == "escape": Engine.PressKey(KeyCode.Escape); Frame(); break;
				// Pause and resume only send the message; no frame runs until the next command
				// that advances time.
				case "pause": Engine.SendToAll("OnApplicationPause", true); break;
				case "resume": Engine.SendToAll("OnApplicationPause", false); break;
				case "look": Look(word.Length > 1 ? word[1] : null); break;
				case "quit": Quit(); break;
				default: output.WriteLine("unknown command: " + line.Trim()); break;
			}
			// The game can ask to quit during any command, and this check then runs Quit once.
			if (Engine.QuitRequested && !Quitted) Quit();
		}

		/// <summary>
		/// The invariant culture makes "0.5" parse the same on every locale.
		/// </summary>
		static bool Number(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

		void Frame()
		{
			Engine.Frame(FrameTime);
			nextFrame += FrameTime;
			// If the target end is 33.3 ms and 10 ms have passed, it sleeps about 23 ms; if the
			// frame ran late, nextFrame is reset to now, so later frames do not rush to catch up.
			double wait = nextFrame - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			else nextFrame = clock.Elapsed.TotalSeconds;
		}

		public void Wait(float seconds)
		{
			// 1 second gives Round(30) = 30 frames, while 0.01 second rounds to 0 and runs no
			// frame.
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		/// <summary>Where the player puts a finger to touch an object: its collider's centre, else its position.</summary>
		bool Point(string name, out Vector3 screen)
		{
			screen = Vector3.zero;
			GameObject target = GameObject.Find(name);
			if (target == null) { output.WriteLine("no object " + name); return false; }
			BoxCollider2D box = target.GetComponent<BoxCollider2D>();
			// The collider's offset is in local space, so TransformPoint moves it with the
			// object's position and scale.
			Vector3 world = box == null ? target.transform.position : target.transform.TransformPoint(box.offset);
			screen = Camera.main.WorldToScreenPoint(world);
			if (screen.x < 0 || screen.x > Camera.Width || screen.y < 0 || screen.y > Camera.Height)
			{
				output.WriteLine(name + " is off the screen");
				return false;
			}
			return true;
		}

		public void Tap(string name)
		{
			if (!Point(name, out Vector3 p)) return;
			// A tap is one frame pressed and one frame released at the same point.
			Engine.SetPointer(p, true);
			Frame();
			Engine.SetPointer(p, false);
			Frame();
		}

		public void Swipe(string name, float dx, float dy)
		{
			if (!Point(name, out Vector3 p)) return;
			const int steps = 6;
			Engine.SetPointer(p, true);
			Frame();
			// The finger moves a sixth of the offset each frame: dx = 120 moves it 20 units a
			// frame, and the release lands on the full offset, eight frames in all.
			for (int i = 1; i <= steps; i++)
			{
				Engine.SetPointer(p + new Vector3(dx * i / steps, dy * i / steps, 0), true);
				Frame();
			}
			Engine.SetPointer(p + new Vector3(dx, dy, 0), false);
			Frame();
		}

		public void Quit()
		{
			// The quit handlers run before the flush, so whatever they save reaches the prefs
			// file.
			Engine.SendToAll("OnApplicationQuit");
			PlayerPrefs.Flush();
			Quitted = true;
		}

		// ---- look: what the screen shows, as text

		public void Look(string name)
		{
			if (name != null)
			{
				GameObject target = GameObject.Find(name);
				if (target == null) { output.WriteLine("no object " + name); return; }
				// A named object is printed with its active subtree, even when it is off the
				// screen.
				Describe(target, 0, false);
			}
			else
			{
				// Without a name, every active root is printed, keeping only the objects within 60
				// units of the screen's edges.
				foreach (GameObject g in Engine.Objects)
					if (g.transform.parent == null && g.activeInHierarchy) Describe(g, 0, true);
			}
			AudioSource music = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<AudioSource>())
				.FirstOrDefault(a => a != null && a.isPlaying);
			output.WriteLine("music: " + (music == null ? "none" : music.clip.name));
		}

		void Describe(GameObject g, int depth, bool onScreenOnly)
		{
			string details = Details(g);
			Vector3 p = g.transform.position;
			Vector3 s = Camera.main.WorldToScreenPoint(p);
			bool visible = !onScreenOnly || (s.x > -60 && s.x < Camera.Width + 60 && s.y > -60 && s.y < Camera.Height + 60);
			// Objects with nothing to report are left out, but their children are still visited,
			// indented two spaces a level.
			if (details.Length > 0 && visible)
				output.WriteLine(new string(' ', depth * 2) + g.name + " (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")" + details);
			foreach (Transform c in g.transform)
				if (c.gameObject.activeSelf) Describe(c.gameObject, depth + 1, onScreenOnly);
		}

		static string Details(GameObject g)
		{
			StringBuilder d = new StringBuilder();
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			if (sr != null) d.Append(" sprite=").Append(sr.sprite == null ? "none" : sr.sprite.name).Append(Shown(sr.enabled, sr.color));
			Image image = g.GetComponent<Image>();
			if (image != null) d.Append(" image=").Append(image.sprite == null ? "none" : image.sprite.name).Append(Shown(image.enabled, image.color));
			Text text = g.GetComponent<Text>();
			if (text != null) d.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"').Append(Shown(text.enabled, text.color));
			if (text != null && text.font != null) d.Append(" font=").Append(text.font.name);
			Slider slider = g.GetComponent<Slider>();
			if (slider != null) d.Append(" slider=").Append(Math.Round(slider.value)).Append('/').Append(Math.Round(slider.maxValue));
			BoxCollider2D box = g.GetComponent<BoxCollider2D>();
			if (box != null) d.Append(" collider=").Append(box.enabled ? "on" : "off");
			if (g.GetComponent<Button>() != null) d.Append(" button");
			return d.ToString();
		}

		static string Shown(bool enabled, Color color)
		{
			if (!enabled) return " hidden";
			// A disabled component reads "hidden", opaque black reads "black", and any other
			// colour shows only its alpha when below 1, as in alpha=0.50.
			if (color == new Color(0, 0, 0, 1)) return " black";
			return color.a < 1 ? " alpha=" + color.a.ToString("0.00", CultureInfo.InvariantCulture) : "";
		}
	}
}
