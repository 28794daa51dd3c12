/*
 * Sets up the run and turns typed commands into simulated input. Start resets the Host, sets a
 * 1920 by 1080 screen, points the save path at the given folder, names layer 8 Ground, registers
 * both levels and runs one frame of level 0. Run parses a line and advances frames through
 * Host.RunFrame. Mouse input is aimed at the screen centre, and click, hold and release send
 * OnPress and OnClick straight to a widget. Lookups go through Host.Objects and see only active
 * objects. Show prints game state, each panel's widgets and the player's surroundings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The engine's part: screen, save folder, layers and levels, then the typed commands, each
	/// running the frames it takes (60 to a second of game time).
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// Centre of the 1920 by 1080 screen that Start sets.
		/// </summary>
		static readonly Vector3 Middle = new Vector3(960, 540, 0);

		public static void Start(string saveFolder)
		{
			Host.Reset();
			Screen.SetResolution(1920, 1080, false);
			// The folder is resolved against the current directory; creating it again when it
			// exists is harmless.
			Application.persistentDataPath = Path.GetFullPath(saveFolder);
			Directory.CreateDirectory(Application.persistentDataPath);
			LayerMask.SetLayerName(8, "Ground");
			Host.RegisterLevel(0, Scene.Build);
			Host.RegisterLevel(1, Scene.BuildExamples);
			Host.LoadLevel(0);
			Host.RunFrame();
		}

		/// <summary>Runs one command; false once the program should end.</summary>
		public static bool Run(string line)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1] : string.Empty;
			string command = w.Length == 0 ? string.Empty : w[0];
			// A missing or unreadable number only blocks wait, drag and load; other commands
			// ignore n. For example, "wait 1.5" gives n = 1.5.
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) && (command == "wait" || command == "drag" || command == "load"))
			{
				Console.WriteLine(command + " takes a number");
				return true;
			}
			switch (command)
			{
				case "":
					break;
				case "tap":
					// Press in one frame, release in the next, so a tap takes two frames.
					Input.SetMouse(Middle, true);
					Host.RunFrame();
					Input.SetMouse(Middle, false);
					Host.RunFrame();
					break;
				case "click":
					GameObject widget = FindActive(arg);
					if (widget == null)
					{
						Console.WriteLine("no active widget " + arg);
						break;
					}
					// The press and the release with click are sent directly to the widget, with a
					// frame between. Two more frames follow, so a click takes three frames.
					UICamera.hoveredObject = widget;
					UICamera.Notify(widget, "OnPress", true);
					Host.RunFrame();
					UICamera.Notify(widget, "OnPress", false);
					UICamera.Notify(widget, "OnClick", null);
					UICamera.hoveredObject = null;
					Host.RunFrame();
					Host.RunFrame();
					break;
				case "hold":
				case "release":
					// Any argument other than left selects the right button.
					TrunBt turn = Active<TrunBt>().FirstOrDefault(t => t.isLeft == (arg == "left"));
					if (turn == null) Console.WriteLine("no turn button on screen");
					else UICamera.Notify(turn.gameObject, "OnPress", w[0] == "hold");
					Host.RunFrame();
					break;
				case "drag":
					// Eleven pressed frames move the pointer from 0 to n in tenths, then a release
					// at n, twelve frames in all. For "drag 100", x goes 960, 970, up to 1060.
					for (int i = 0; i <= 10; i++)
					{
						Input.SetMouse(Middle + new Vector3(n * i / 10, 0, 0), true);
						Host.RunFrame();
					}
					Input.SetMouse(Middle + new Vector3(n, 0, 0), false);
					Host.RunFrame();
					break;
				case "key":
					if (arg != "escape")
					{
						Console.WriteLine("unknown key " + arg);
						break;
					}
					Input.PressKey(KeyCode.Escape);
					Host.RunFrame();
					break;
				case "wait":
					// For "wait 1.5", 90 frames run, stopping early if the game asks to quit; a
					// negative time runs none.
					int frames = (int)Math.Round(n * 60);
					for (int i = 0; i < frames && !Host.quitRequested; i++) Host.RunFrame();
					break;
				case "show":
					Show();
					break;
				case "load":
					// The cast truncates, so "load 1.7" loads level 1.
					Application.LoadLevel((int)n);
					Host.RunFrame();
					Host.RunFrame();
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command " + w[0]);
					break;
			}
			// Run stops the program when the game has asked to quit, not only on the quit command.
			return !Host.quitRequested;
		}

		/// <summary>Components of that type on active objects.</summary>
		public static IEnumerable<T> Active<T>()
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.transform.GetComponents<T>());
		}

		/// <summary>The active object at "A/B/C": A found by name, each next name among the active descendants.</summary>
		static GameObject FindActive(string path)
		{
			string[] names = path.Split('/');
			GameObject at = GameObject.Find(names[0]);
			// The first name must be an active object found by GameObject.Find. Each later name is
			// searched depth-first through active children, so "GamePanel/BtnGamePause" finds the
			// pause button.
			for (int i = 1; i < names.Length && at != null; i++) at = Descendant(at.transform, names[i]);
			return at;
		}

		static GameObject Descendant(Transform t, string name)
		{
			foreach (Transform child in Children(t))
			{
				if (child.gameObject.name == name) return child.gameObject;
				GameObject found = Descendant(child, name);
				if (found != null) return found;
			}
			return null;
		}

		static IEnumerable<Transform> Children(Transform t)
		{
			// Each call scans all objects for children of t, keeping only those whose own active
			// flag is set, so hidden branches are skipped.
			return Host.Objects.Select(g => g.transform).Where(c => c.parent == t && c.gameObject.activeSelf);
		}

		static void Show()
		{
			GameManager gm = GameManager.Instance;
			if (gm)
			{
				Console.WriteLine("state {0} theme {1} coins {2} score {3} best {4}", gm.mGameState, gm.mGameTheme, GameManager.Coin, GameManager.Score, GameManager.HighScore);
			}
			GameObject ui = GameObject.Find("UI Root");
			foreach (Transform panel in ui ? Children(ui.transform) : Enumerable.Empty<Transform>())
			{
				var parts = new List<string>();
				var buttons = new List<string>();
				Widgets(panel, string.Empty, parts, buttons);
				if (buttons.Count > 0) parts.Add("buttons: " + string.Join(" ", buttons));
				if (parts.Count > 0) Console.WriteLine("[{0}] {1}", panel.gameObject.name, string.Join(", ", parts));
			}
			if (gm && gm.mPlayer)
			{
				IEnumerable<float> pickups = Active<Coin>().Select(c => c.transform.position.x).Concat(Active<Gift>().Select(g => g.transform.position.x));
				// A foot counts as down when its world y is below -4.9.
				IEnumerable<string> feet = Active<SingleLegUpAndDown>().OrderBy(f => f.transform.position.x).Select(f => f.transform.position.x.ToString("F1", CultureInfo.InvariantCulture) + (f.transform.position.y < -4.9f ? " down" : " up"));
				Console.WriteLine("player {0} legs {1}{2} pickups {3}{4}", gm.mPlayer.transform.position, Active<BodyMove>().Count(), string.Concat(feet.Select((f, i) => (i == 0 ? " feet " : ", ") + f)), pickups.Count(),
					string.Concat(pickups.Select((x, i) => (i == 0 ? " at x " : " ") + x.ToString("F1", CultureInfo.InvariantCulture))));
			}
			// Only when a spawner is active, as in level 1. Enemy templates under the inactive
			// Prefabs root are not counted.
			if (Active<Spawner>().Any()) Console.WriteLine("enemies " + Active<SpriteRenderer>().Count(r => r.gameObject.name.StartsWith("Enemy")));
		}

		static void Widgets(Transform t, string path, List<string> parts, List<string> buttons)
		{
			UILabel label = t.GetComponent<UILabel>();
			UISprite sprite = t.GetComponent<UISprite>();
			UISlider slider = t.GetComponent<UISlider>();
			// Labels, sprites and sliders are named by their path from the panel; buttons are
			// listed by their own object name only.
			string name = path.Length > 0 ? path : t.gameObject.name;
			if (label != null) parts.Add(name + " \"" + label.text + "\"");
			if (sprite != null) parts.Add(name + "=" + sprite.spriteName);
			if (slider != null) parts.Add(name + "=" + slider.sliderValue.ToString("F2", CultureInfo.InvariantCulture));
			if (t.GetComponent<ButtonOnClick>() != null) buttons.Add(t.gameObject.name);
			foreach (Transform child in Children(t)) Widgets(child, path.Length > 0 ? path + "/" + child.gameObject.name : child.gameObject.name, parts, buttons);
		}
	}
}
