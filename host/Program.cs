/*
 * The start: loads the scene and runs it at 60 frames a second of game time, reading commands from
 * standard input (wait S, tap PATH, press X, move X, release, show, state, quit). A path is the
 * one `show` prints, or any unique ending of it; siblings of the same name get [index].
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Telretor.Entities;
using Telretor.Application;

namespace Host
{
	public static class Program
	{
		const float frame = 1f / 60;

		static Controller controller;

		public static void Main()
		{
			controller = Scene.Load();
			Engine.Step(frame);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				string argument = words.Length > 1 ? words[1].Trim() : "";
				Console.WriteLine("> " + line.Trim());
				switch (words[0])
				{
					case "wait":
						Wait(Number(argument));
						break;
					case "tap":
						Tap(argument);
						break;
					case "press":
						Input.Press(Number(argument));
						Engine.Step(frame);
						break;
					case "move":
						Input.Move(Number(argument));
						Engine.Step(frame);
						break;
					case "release":
						Input.Release();
						Engine.Step(frame);
						break;
					case "show":
						Show();
						break;
					case "state":
						State();
						break;
					case "quit":
						return;
					default:
						Console.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
		}

		#region Commands

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Game time keeps pace with the clock, as on a device, so the countdowns move.
		/// </summary>
		static void Wait(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 1; i <= (int)MathF.Round(seconds / frame); i++)
			{
				Engine.Step(frame);
				int ahead = (int)(i * frame * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0)
				{
					System.Threading.Thread.Sleep(ahead);
				}
			}
		}

		static void Tap(string path)
		{
			var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => Path(b.transform) == path || Path(b.transform).EndsWith("/" + path)).ToList();
			var shown = buttons.Where(Shown).ToList();
			if (shown.Count > 1)
			{
				Console.WriteLine("ambiguous: " + string.Join(", ", shown.Select(b => Path(b.transform))));
			}
			else if (shown.Count == 0)
			{
				Console.WriteLine(buttons.Count == 0 ? "no button " + path : "not shown: " + path);
			}
			else if (!shown[0].IsInteractive())
			{
				Console.WriteLine("not interactive: " + Path(shown[0].transform));
			}
			else
			{
				((IPointerClickHandler)shown[0]).OnPointerClick(new PointerEventData());
				Engine.Step(frame);
			}
		}

		static void Show()
		{
			var lines = UnityEngine.Object.FindObjectsOfType<Node>().Where(Shown).Select(n => Path(n.transform)
				+ (n is Text text ? " \"" + text.text + "\"" : "")
				+ (n is Button button && button.IsInteractive() ? " [tap]" : "")
				+ Position(n));
			foreach (string line in lines.OrderBy(l => l, StringComparer.Ordinal))
			{
				Console.WriteLine(line);
			}
		}

		/// <summary>
		/// The world position of the ball and of each piece of the course, so a player can steer.
		/// </summary>
		static string Position(Node node)
		{
			string path = Path(node.transform);
			if (path != "root/character" && !path.StartsWith("root/environment/parent/"))
			{
				return "";
			}
			Vector3 p = node.transform.position;
			return string.Format(CultureInfo.InvariantCulture, " ({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
		}

		static void State()
		{
			var values = controller.counter.values;
			var mission = controller.controllers.mission.GetCurrentMission();
			Console.WriteLine("state {0} score {1} best {2} coins {3} mission \"{4}\" {5}/{6}", controller.state,
				values.score.current, values.score.best, values.currency, mission.GetDescription(),
				mission.values.start + mission.values.current, mission.values.complete);
		}

		#endregion

		#region Paths

		static bool Shown(Node node)
		{
			return node.states.create && node.gameObject.activeInHierarchy;
		}

		static string Path(Transform transform)
		{
			if (transform.parent == null)
			{
				return transform.name;
			}
			string name = transform.name;
			var same = transform.parent.Cast<Transform>().Where(t => t.name == name).ToList();
			return Path(transform.parent) + "/" + name + (same.Count > 1 ? "[" + same.IndexOf(transform) + "]" : "");
		}

		#endregion
	}
}
